using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace leagueScheduler.forms
{
	/// <summary>
	/// Summary description for DoubleBufferListView.
	/// </summary>
	public partial class DoubleBufferListView : System.Windows.Forms.ListView
	{
        private System.ComponentModel.IContainer m_components;

        private int nHScrollPos = 0;
        private wizard.ListViewHScrollNotify m_pScrollNotify;

        [DllImport("user32.dll")]
        private static extern int GetScrollPos(IntPtr hWnd, int nBar);



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && m_components != null ) m_components.Dispose();
			base.Dispose( disposing );
		}
        private void InitializeComponent()
        {
            this.m_components = new System.ComponentModel.Container();
        }

        public wizard.ListViewHScrollNotify HScrollNotify
        {
            set { m_pScrollNotify = value; }
        }
        
        public int HScrollValue
        {
            get{ return nHScrollPos;}
        }
        public void refreshScrollValue()
        {

            //the wparam value is the scroll request (low-order word) and the scroll position (high-order word)
            System.Windows.Forms.Message m = new  System.Windows.Forms.Message();
            m.Msg = 0x0114;//276
            m.WParam = (IntPtr)((GetScrollPos(this.Handle, 0) << 16) | 5); //WScrollBottom = 5 (low order word), current horizontal position (high order word)
    
            this.WndProc(ref m);
        }

	protected override void WndProc(ref System.Windows.Forms.Message m)
		{

        
            if (m.Msg == 0x0114)
            {
                IntPtr xxx = m.WParam;
                if ((xxx.ToInt32() & 0xFFFF) == 5)
                {

                    // high-order word of wparam is the scroll position
                    nHScrollPos = (int) (m.WParam.ToInt32() >> 16);

                    m_pScrollNotify.Invoke(nHScrollPos);
                }
            }


			base.WndProc (ref m);
		}

	    protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
		{
			base.OnPaint (pe);
		}
	    protected override void OnNotifyMessage(System.Windows.Forms.Message m)
		{
            // this effectively disables the flicker by ignoring background erase messages

            if (m.Msg != 0x14)
            {
                base.OnNotifyMessage(m);
            }

		}
	}

    
}
