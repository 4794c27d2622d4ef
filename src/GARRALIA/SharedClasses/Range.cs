namespace GARRALIA.SharedClasses
{
    /// <summary>A range of whole numbers, both ends included.</summary>
    public class Range
    {
        public int min;
        public int max;

        public Range(int min, int max)
        {
            this.min = min;
            this.max = max;
        }
    }
}

namespace GARRALIA.SharedClasses.Services
{
}
