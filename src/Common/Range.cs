namespace Brimerel.MIP.Platform.Common
{
    /// <summary>
    /// An inclusive range between a minimum and a maximum value.
    /// </summary>
    public class Range<T>
    {
        public Range(T minimum, T maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public T Minimum { get; private set; }

        public T Maximum { get; private set; }
    }
}
