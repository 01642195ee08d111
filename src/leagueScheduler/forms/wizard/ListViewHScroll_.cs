/*
 * Delegate type for handlers that take one int argument, pX, and return nothing.
 */
namespace leagueScheduler.forms.wizard
{
    public delegate void ListViewHScrollNotify(int pX);
}
