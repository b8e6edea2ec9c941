/*
 * Bitwise-combinable streaming masks; the underlying type is ulong because Quat exceeds long's
 * range.
 */
using System;

namespace RennoVex.Internal.Control
{
	[Flags]
	public enum DataStreaming : ulong
	{
		Location = 864691128455135232,
		Velocity = 108086391056891904,
		Attitude = 458752,
		Quat = 17293822569102704640,
		Accelerometer = 57344,
		Gyrometer = 7168,
	}
}
