using ServoAPI;
using ServoAPI.app.models;
using DeviceType = ServoAPI.app.models.DataStructure.DeviceType;

namespace ServoUI
{
    /// <summary>
    /// Holds one shared DeviceService; the private constructor keeps callers on GetInst.
    /// </summary>
    class ServiceAPI
    {
        private static DeviceService _inst = null;

        private ServiceAPI()
        {
        }

        public static DeviceService GetInst()
        {
            if (_inst == null)
            {
                _inst = new DeviceService();
                // The first caller gets a service set to the SERVO type: the installed, encrypted copies.
                _inst.SetDriveType(DeviceType.SERVO);
            }
            return _inst;
        }
    }
}
