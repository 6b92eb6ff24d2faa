namespace ServoUI
{
    /// <summary>
    /// Busy indicator shared by the whole program, with WaitingForm's look: one instance, shown by
    /// Start and hidden by Stop.
    /// </summary>
    public class WaitInProgressForm : WaitingForm
    {
        private static WaitInProgressForm _inst = null;

        public static WaitInProgressForm GetInstance()
        {
            if (_inst == null)
                _inst = new WaitInProgressForm();
            return _inst;
        }

        private WaitInProgressForm()
        {
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        }

        public void Start()
        {
            Show();
        }

        public void Stop()
        {
            Hide();
        }
    }
}
