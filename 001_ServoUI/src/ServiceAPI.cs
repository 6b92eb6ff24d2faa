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
                // The first caller gets a service already set to the serial drive type.
                _inst.SetDriveType(DeviceType.SERIAL);
            }
            return _inst;
        }
    }
}
