/* Stand-in for Windows' Ole32.dll, built as libOle32.so beside the program for Mono.
   CoRegisterMessageFilter accepts the filter, hands back no previous one and reports success (S_OK);
   there is no COM message loop here for a filter to act on. */
int CoRegisterMessageFilter(void *newFilter, void **oldFilter)
{
    if (oldFilter)
        *oldFilter = 0;
    return 0;
}
