/*
 * Adds a design-time smart-tag action to an UpdateController that pastes project settings from the
 * clipboard. ActionLists lazily builds a single ProjectSettingsActionList, whose
 * PasteProjectProperties action reads the clipboard, on a temporary STA thread when needed, and
 * checks that the data is a string dictionary carrying the settings marker key. It then writes
 * ApplicationId, UpdateLocation and PublicKeyToken through property descriptors inside a designer
 * transaction. Failures along the way are shown through the designer's IUIService when one is
 * available.
 */
namespace Ralbevio.AppLife.Update.Controller.Design
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using Properties;

    internal class ControllerDesigner : ComponentDesigner
    {
        /// <summary>
        /// Action list collection created on first read of ActionLists and reused afterwards.
        /// </summary>
        private DesignerActionListCollection list;

        public ControllerDesigner()
        {

        }
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
        }
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (list == null)
                {
                    list = new DesignerActionListCollection();
                    // The cast requires the designed component to be an UpdateController; that
                    // same object receives the pasted values.
                    list.Add(new ProjectSettingsActionList((UpdateController)this.Component));
                }
                return this.list;
            }
        }

        /// <summary>
        /// Holds the paste command; its public method is bound by name from GetSortedActionItems.
        /// </summary>
        private class ProjectSettingsActionList : DesignerActionList
        {
            private UpdateController context;
            public ProjectSettingsActionList(UpdateController controller)
                : base(controller)
            {
                this.context = controller;
            }

            [global::AppLife.Update.Controller.Internal.CodeMarker]
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            public void PasteProjectProperties()
            {
                System.Collections.Generic.Dictionary<string,string> d;

                // A null result means the clipboard held nothing or reading it failed, in which
                // case the error was already shown, so nothing more is reported.
                IDataObject o = this.GetClipboardData();

                if(o == null)
                {
                    return;
                }
                if(!o.GetDataPresent(DataFormats.Serializable))
                {
                    this.ReportError(Resources.PasteProjectSettings_Error_NoSettingsOnClipboard);
                    return;
                }

                // The data must come back as a Dictionary<string,string> containing the marker
                // key; anything else gets the same no-settings error.
                d = o.GetData(DataFormats.Serializable) as System.Collections.Generic.Dictionary<string,string>;
                if (d == null || !d.ContainsKey("Ralbevio.AppLife.Update.UpdateController settings"))
                {
                    this.ReportError(Resources.PasteProjectSettings_Error_NoSettingsOnClipboard);
                    return;
                }

                this.PasteSettings(d);
            }

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            private void PasteSettings(Dictionary<string, string> d)
            {
                // A transaction is opened only when none is already running, so a paste inside an
                // outer transaction joins it; on any exception the one opened here is cancelled
                // and the exception rethrown.
                IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
                DesignerTransaction transaction = null;

                try
                {
                    if (!host.InTransaction)
                    {
                        transaction = host.CreateTransaction(Properties.Resources.PasteProjectSettings_TransactionDescription);
                    }

                    this.DoPasteSettings(d);

                    // Display a success dialog box
                    IUIService s = (IUIService)GetService(typeof(IUIService));
                    if (s != null)
                    {
                        s.ShowMessage(Resources.PasteProjectSettings_Success);
                    }

                    // Commit comes after the success message, so the message appears while the
                    // transaction is still open.
                    if (transaction != null)
                    {
                        transaction.Commit();
                    }
                }
                catch (Exception)
                {
                    if (transaction != null)
                    {
                        transaction.Cancel();
                    }
                    throw;
                }
            }
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            private void DoPasteSettings(System.Collections.Generic.Dictionary<string, string> d)
            {
                // All three values, and the Guid parse, are read before any property is set, so a
                // missing key or malformed id throws before the controller changes; setting
                // through property descriptors lets the designer be notified of each change.
                string id = GetProperty(d, "AppId");
                Guid i = new Guid(id);
                string u = GetProperty(d, "UpdateLocation");
                string t = GetProperty(d, "PublicKeyToken");

                PropertyDescriptorCollection coll = TypeDescriptor.GetProperties(typeof(UpdateController));

                GetDesignerProperty(coll, "ApplicationId").SetValue(this.context, i);
                GetDesignerProperty(coll, "UpdateLocation").SetValue(this.context, u);
                GetDesignerProperty(coll, "PublicKeyToken").SetValue(this.context, t);
            }
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            private static string GetProperty(System.Collections.Generic.Dictionary<string, string> d, string name)
            {
                string value;

                if (!d.TryGetValue(name, out value))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.PasteProjectSettings_Error_PropertyNotInTable, name));
                }

                return value;
            }
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            private static PropertyDescriptor GetDesignerProperty(PropertyDescriptorCollection collection, string name)
            {
                PropertyDescriptor result = collection[name];

                if (result == null)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.PasteProjectSettings_Error_PropertyNotFound, name));
                }

                return result;
            }
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            private IDataObject GetClipboardData()
            {
                ClipboardAccessor accessor = new ClipboardAccessor();

                if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
                {
                    Thread thread = new Thread(new ThreadStart(accessor.FetchClipboard));
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    thread.Join();
                }
                else
                {
                    accessor.FetchClipboard();
                }

                // A clipboard failure is shown together with its exception and turned into a null
                // result.
                if (accessor.Error != null)
                {
                    string message = Resources.PasteProjectSettings_Error_ClipboardFailed;
                    this.ReportError(message, accessor.Error);
                    return null;
                }

                return accessor.DataObject;
            }
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            private void ReportError(string message)
            {
                this.ReportError(message, null);
            }
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            private void ReportError(string message, Exception x)
            {
                IUIService s = (IUIService)GetService(typeof(IUIService));
                if (s != null)
                {
                    if (x == null)
                    {
                        s.ShowError(message);
                    }
                    else
                    {
                        s.ShowError(x, message);
                    }
                }
            }
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection result = new DesignerActionItemCollection();
                // The member name string must match PasteProjectProperties exactly because the
                // action is bound by name; the final true also lists it as a designer verb.
                result.Add(new DesignerActionMethodItem(this, "PasteProjectProperties", Resources.PasteProjectSettings_Description, true));
                return result;
            }

            /// <summary>
            /// Carries clipboard results back from the worker thread; its fields are read only
            /// after that thread has been joined.
            /// </summary>
            private class ClipboardAccessor
            {
                public IDataObject DataObject;
                public Exception Error;

                public void FetchClipboard()
                {
                    // A first ExternalException gets one retry after a 10 ms pause; a second is
                    // stored in Error rather than thrown, while other exception types propagate.
                    try
                    {
                        DataObject = Clipboard.GetDataObject();
                    }
                    catch (ExternalException)
                    {
                        Thread.Sleep(10);
                        try
                        {
                            DataObject = Clipboard.GetDataObject();
                        }
                        catch (ExternalException x)
                        {
                            this.Error = x;
                        }
                    }
                }
            }
        }
    }
}
