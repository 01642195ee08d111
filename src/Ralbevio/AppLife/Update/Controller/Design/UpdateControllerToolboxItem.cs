/*
 * The toolbox entry of the UpdateController at design time: the standard component toolbox item
 * with its company, component type and description taken from the resources.
 */
namespace Ralbevio.AppLife.Update.Controller.Design
{
    using System;
    using System.Drawing.Design;
    using Properties;

    [Serializable]
    internal class UpdateControllerToolboxItem : ToolboxItem
    {
        public UpdateControllerToolboxItem(Type toolType)
            : base(toolType)
        {
        }

        public override void Initialize(Type type)
        {
            base.Initialize(type);
            this.Company = Resources.ToolboxCompanyName;
            this.Description = Resources.ToolboxDescription;
        }

        public override string ComponentType
        {
            get { return Resources.ToolboxComponentType; }
        }
    }
}
