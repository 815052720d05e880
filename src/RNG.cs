namespace Utility
{
    /// <summary>
    /// Linear congruential generator: state = state * 214013 + 2531011 (mod 2^31); each draw is state >> 16.
    /// </summary>
    public class RNG
    {
        private long state;

        public RNG(int seed)
        {
            state = seed;
        }

        public int Next()
        {
            state = (state * 214013 + 2531011) & 0x7FFFFFFF;
            return (int)(state >> 16);
        }
    }
}
