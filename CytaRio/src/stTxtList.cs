/*
 * One comma-separated list entry, read for one conversion pass.
 */
namespace CytaRio
{
    public struct stTxtList
    {
        public string liststr;
    }
}
