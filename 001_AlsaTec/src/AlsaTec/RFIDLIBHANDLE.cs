/*
 * Two RFID callbacks; the second adds inParam before wparam and lparam.
 */
using System;

namespace AlsaTec
{
	public delegate void RFIDLIB_EVENT_CALLBACK(UIntPtr wparam, UIntPtr lparam);
	public delegate void RFID_EVENT_CALLBACK_NEW(UIntPtr inParam, UIntPtr wparam, UIntPtr lparam);
}
