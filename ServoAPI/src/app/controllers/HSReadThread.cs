/*
 * Declares a delegate for reading up to maxLength bytes into readBuffer starting at bufferOffset,
 * returning an int.
 */
using System;

namespace ServoAPI.app.controllers
{
    public delegate int HSRead(Byte[] readBuffer, int bufferOffset, int maxLength);
}
