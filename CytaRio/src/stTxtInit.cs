/*
 * Reserved setting pair: a key such as LINE and its value.
 */
namespace CytaRio
{
    public struct stTxtInit
    {
        public string srcstr;
        public string repstr;
    }
}
