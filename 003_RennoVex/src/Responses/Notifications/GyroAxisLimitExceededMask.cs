/*
 * One bit per axis direction, so several can be set together; for example 0x05 is XPos and YPos.
 */
using System;

namespace RennoVex.Responses.Notifications
{
	[Flags]
	public enum GyroAxisLimitExceededMask : byte
	{
		XPosAxisExceeded = 0x01,
		XNegAxisExceeded = 0x02,
		YPosAxisExceeded = 0x04,
		YNegAxisExceeded = 0x08,
		ZPosAxisExceeded = 0x10,
		ZNegAxisExceeded = 0x20,
	}
}
