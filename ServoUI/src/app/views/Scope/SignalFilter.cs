/*
 * Decides, sample by sample, whether scope data is hidden, shown or finished, according to a
 * trigger's start, stop and duration settings. The constructor picks a current handler and a next
 * handler, and ProcessData calls the current one. A handler whose condition is met swaps in the
 * next, so the filter moves one way: start, then stop or duration, then a handler that only
 * repeats the last status. The status and the start time are shared by the handlers and never
 * reset, so each run needs a new instance.
 */
using System;

namespace ServoUI.app.views.Scope
{
    public class SignalFilter
    {
        public enum DataFilterStatus
        {
            FILTER_DATA_HIDE = 0,
            FILTER_DATA_SHOW,
            FILTER_DATA_END
        }

        private delegate DataFilterStatus handleInputData(double data, double timeStamp);
        private handleInputData m_currentInputHandler;
        private handleInputData m_nextInputHandler;
        private DataFilterStatus m_currentFilterStatus;
        double _dataStartTime = 0;

        private TriggerUserControl.ConditionInfo m_startCondInfo;
        private TriggerUserControl.ConditionInfo m_stopCondInfo;
        private int m_durationValue;

        public SignalFilter(TriggerUserControl.TriggerInfo

            triggerInfo)
        {
            m_currentFilterStatus = DataFilterStatus.FILTER_DATA_SHOW;
            m_currentInputHandler = handleNoFilterCondition;
            m_nextInputHandler = handleNoFilterCondition;
            _dataStartTime = 0;

            if (triggerInfo.Enabled == true) {
                m_startCondInfo = triggerInfo.StartConditionInfo;
                m_stopCondInfo = triggerInfo.StopConditionInfo;
                m_durationValue = triggerInfo.Duration;

                // With a start condition, data stays hidden until it fires, followed by the stop
                // condition, else a positive duration, else nothing. Without one, data shows at
                // once and the stop or duration handler runs first; no start time is recorded, so
                // the duration counts from timestamp 0.
                if (m_startCondInfo != null && m_startCondInfo.Type != TriggerUserControl.ConditionExpressionType.None) {
                    m_currentInputHandler = handleStartCondition;
                    if (m_stopCondInfo.Type != TriggerUserControl.ConditionExpressionType.None)
                        m_nextInputHandler = handleStopCondition;
                    else if (m_durationValue > 0) m_nextInputHandler = handleDurationCondition;
                    else m_nextInputHandler = handleNoFilterCondition;
                } else {
                    if (m_stopCondInfo.Type != TriggerUserControl.ConditionExpressionType.None)
                        m_currentInputHandler = handleStopCondition;
                    else if (m_durationValue > 0) m_currentInputHandler = handleDurationCondition;
                    else m_currentInputHandler = handleNoFilterCondition;
                    m_nextInputHandler = handleNoFilterCondition;
                }
            }
            else {
                m_currentInputHandler = handleNoFilterCondition;
            }
        }

        private DataFilterStatus handleNoFilterCondition(double data, double timeStamp)
        {
            return m_currentFilterStatus;
        }

        private DataFilterStatus handleStartCondition(double data, double timeStamp)
        {
            m_currentFilterStatus = DataFilterStatus.FILTER_DATA_HIDE;
            // Rise fires when data is at or above Value, and Fall when it is at or below Value;
            // the sample that fires is already shown.
            if ((m_startCondInfo.Type == TriggerUserControl.ConditionExpressionType.Rise && data >= m_startCondInfo.Value) ||
                (m_startCondInfo.Type == TriggerUserControl.ConditionExpressionType.Fall && data <= m_startCondInfo.Value)) {
                m_currentFilterStatus = DataFilterStatus.FILTER_DATA_SHOW;
                m_currentInputHandler = m_nextInputHandler;
                if (m_currentInputHandler != null)
                    _dataStartTime = timeStamp;

            }

            return m_currentFilterStatus;
        }
        private DataFilterStatus handleStopCondition(double data, double timeStamp)
        {
            if ((m_stopCondInfo.Type == TriggerUserControl.ConditionExpressionType.Rise && data >= m_stopCondInfo.Value) ||
                (m_stopCondInfo.Type == TriggerUserControl.ConditionExpressionType.Fall && data <= m_stopCondInfo.Value)) {
                m_currentFilterStatus = DataFilterStatus.FILTER_DATA_END;
                // The next handler here is handleNoFilterCondition, which keeps returning
                // FILTER_DATA_END for all later samples.
                m_currentInputHandler = m_nextInputHandler;
            }
            return m_currentFilterStatus;
        }

        private DataFilterStatus handleDurationCondition(double data, double timeStamp)
        {
            // For example, Duration 2 with the start fired at timestamp 500 ends at the first
            // sample with a timestamp of 2500 or more.
            if (timeStamp - _dataStartTime >= m_durationValue * 1000) { //set to ms from second
                m_currentFilterStatus = DataFilterStatus.FILTER_DATA_END;
                m_currentInputHandler = m_nextInputHandler;
            }

            return m_currentFilterStatus;

        }

        public DataFilterStatus ProcessData(double data, double timeStamp)
        {
            return m_currentInputHandler(data, timeStamp);
        }
    }
}
