/*
 * Declares a delegate type that hands one string of debug text to a handler.
 */
namespace ServoAPI
{
    public delegate void DebugOutput(string strOut);
}
