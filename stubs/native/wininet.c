/*
 * Stand-in for InternetGetConnectedState of wininet.dll under Mono on Linux, built as
 * libwininet.so beside the exe. Reports a connection when a non-loopback interface is up
 * and running with an address.
 */
#include <ifaddrs.h>
#include <net/if.h>
#include <stddef.h>

int InternetGetConnectedState(int *flags, int reserved)
{
    struct ifaddrs *list, *i;
    int connected = 0;
    (void)reserved;
    if (getifaddrs(&list) == 0) {
        for (i = list; i; i = i->ifa_next)
            if (i->ifa_addr && (i->ifa_flags & IFF_UP) && (i->ifa_flags & IFF_RUNNING) && !(i->ifa_flags & IFF_LOOPBACK))
                connected = 1;
        freeifaddrs(list);
    }
    if (flags)
        *flags = connected ? 0x02 /* LAN */ : 0;
    return connected;
}
