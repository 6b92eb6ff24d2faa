/*
 * Two mutable static shorts that any code in the program can read or change.
 */
namespace ServoUI
{
    class UIConfiguration
    {
        public static short MaxChannelNumberOnScreen = 4;
        public static short TotalHscSignalCount = 32;
    }
}
