/*
 * Carries the sent object with the sender's property name; marked serializable so BinaryFormatter
 * can write it.
 */
namespace AppLife.Update.Controller.Internal.Ipc
{
	[System.Serializable]
	internal class SerializedPayload //Message 
	{
		internal object Payload;
		internal string PropertyName;

		internal SerializedPayload(object data , string propertyName )
		{
			this.Payload = data;
			// Only the object's own type is checked here.
			if ( !data.GetType().IsSerializable )
			{
				throw new System.ArgumentException( Ralbevio.AppLife.Update.Controller.Properties.Resources.MustBeSerializable , "data" );
			}
			this.PropertyName = propertyName;
		}
	}
}
