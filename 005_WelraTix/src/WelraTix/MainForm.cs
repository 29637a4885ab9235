using System;
using System.Windows.Forms;

namespace WelraTix
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        public MainForm()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Program.Log("Starting WireGuard Service...", true);
        }
    }
}
