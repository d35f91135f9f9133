/*
 * Pairs an address with a count, both starting at 0; EldaNixData keeps these in HideVars.
 */
namespace EldaNix
{
    public class THideVar
    {
        public int address = 0;
        public int count = 0;

    }
}
