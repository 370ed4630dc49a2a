/*
 * Stand-in for Windows' wininet.dll, which does not exist here: the four calls the program makes
 * through DllImport("wininet.dll"). The machine is on a LAN, so no modem is ever dialled.
 * Built into libwininet.so beside SMSPress.exe, where Mono finds it.
 */
#include <stdint.h>

#define INTERNET_CONNECTION_LAN 0x02

int InternetGetConnectedState(uint32_t *flags, int reserved)
{
	(void)reserved;
	*flags = INTERNET_CONNECTION_LAN;
	return 1;
}

int InternetAttemptConnect(uint32_t reserved)
{
	(void)reserved;
	return 0;
}

int InternetAutodial(int flags, void *parent)
{
	(void)flags;
	(void)parent;
	return 0;
}

int InternetAutodialHangup(int reserved)
{
	(void)reserved;
	return 1;
}
