// Stand-in for the maker's CommonMessageForms library: the one- and two-button message boxes.
using System.Drawing;
using System.Windows.Forms;

namespace CommonMessageForms
{
    /// <summary>
    /// Plain forms with a message label and buttons that set DialogResult and close: OK alone, or
    /// OK and Cancel; image and form types are ignored.
    /// </summary>
    public enum MSG_IMAGE_TYPE { INFORMATION, IMAGE_TYPE_ERROR, TYPE_WARNING, Warning = TYPE_WARNING }
    public enum MSG_FORM_TYPE { OK, OK_CANCEL }

    public class OneBtnForm : Form
    {
        protected Label m_lblMessage = new Label();
        protected FlowLayoutPanel m_ButtonPanel = new FlowLayoutPanel();
        public Screen ParentScreeen { get; set; }

        public OneBtnForm(string strTitle, MSG_IMAGE_TYPE nImageType, Screen parentScreen)
        {
            Text = strTitle;
            ParentScreeen = parentScreen;
            Size = new Size(360, 160);
            StartPosition = FormStartPosition.CenterScreen;
            m_lblMessage.Dock = DockStyle.Fill;
            m_ButtonPanel.Dock = DockStyle.Bottom;
            m_ButtonPanel.FlowDirection = FlowDirection.RightToLeft;
            m_ButtonPanel.Height = 36;
            Controls.Add(m_lblMessage);
            Controls.Add(m_ButtonPanel);
            AddButton("OK", DialogResult.OK);
        }

        public string MessageText { get { return m_lblMessage.Text; } set { m_lblMessage.Text = value; } }

        protected void AddButton(string strText, DialogResult result)
        {
            Button bt = new Button { Text = strText, DialogResult = result };
            bt.Click += (s, e) => { DialogResult = result; Close(); };
            m_ButtonPanel.Controls.Add(bt);
        }
    }

    public class TwoBtnForm : OneBtnForm
    {
        public TwoBtnForm(string strTitle, MSG_IMAGE_TYPE nImageType, MSG_FORM_TYPE nFormType, Screen parentScreen)
            : base(strTitle, nImageType, parentScreen)
        {
            AddButton("Cancel", DialogResult.Cancel);
        }
    }
}
