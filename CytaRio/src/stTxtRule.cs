/*
 * Conversion rule: a regex pattern and its replacement template.
 */
namespace CytaRio
{
    public struct stTxtRule
    {
        public string srcstr;
        public string repstr;
    }

}
