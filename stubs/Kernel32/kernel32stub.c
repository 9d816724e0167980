/* Stand-in for the Windows kernel32.dll function SetThreadExecutionState, which 023's
 * ApplicationExecutionState calls (through DllImport) to keep the machine from sleeping while a
 * bulk upload runs. FTM.Shared.dll.config maps only this function here under Mono. There is no
 * sleep to hold off here: the stand-in keeps the requested state and, as the Windows function
 * does, returns the previous one. */
static unsigned int current_state = 0x80000000u; /* ES_CONTINUOUS */

unsigned int SetThreadExecutionState(unsigned int flags)
{
    unsigned int previous = current_state;
    current_state = flags;
    return previous;
}
