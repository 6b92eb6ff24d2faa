/*
 * Shows a small borderless wait indicator that animates by swapping its background image. The
 * designer's timer is enabled from the start and ticks every 500 ms to advance the image, and
 * closing the form stops it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Timer = System.Windows.Forms.Timer;
using ServoUI.Properties;


namespace ServoUI
{
    public partial class WaitingForm : Form
    {
        private List<Image> _backImgList = new List<Image>() { Resources.BlockWait_00, Resources.BlockWait_01, Resources.BlockWait_02 };
        private int _currentImgIndex = 0;

        public WaitingForm()
        {
            InitializeComponent();
        }
        
        private void ChangeBackImgTimer_Tick(object sender, EventArgs e)
        {
            // The hard-coded 2 matches the three-image list, so the index cycles 0, 1, 2, 0.
            // Adding images to the list also needs this bound raised.
            _currentImgIndex = _currentImgIndex == 2 ? 0 : _currentImgIndex + 1;
            BackgroundImage = _backImgList[_currentImgIndex];
        }

        private void WaitingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ChangeBackImgTimer.Stop();
        }
    }
}
