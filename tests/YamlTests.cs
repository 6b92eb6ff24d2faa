using ServoAPI.app.models;
using Xunit;

namespace ServoTests
{
    // The saved connection and configuration are stored as YAML through DataStructure.YAML/DeYAML.
    public class YamlTests
    {
        [Fact]
        public void SavedConnectionRoundTripsThroughYaml()
        {
            var conn = new[] { "ComPort", "RS232", "/dev/ttyUSB0", "38400", "8N2R", "1" };
            var text = DataStructure.YAML(conn);
            Assert.Equal(conn, (string[])DataStructure.DeYAML(text));
        }
    }
}
