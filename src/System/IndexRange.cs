/*
 * Index and Range values in the System namespace. Only Index computes anything, namely offsets.
 */
namespace System
{
    public readonly struct Index
    {
        public Index(int value, bool fromEnd = false)
        {
            Value = value;
            IsFromEnd = fromEnd;
        }

        public int Value { get; }

        public bool IsFromEnd { get; }

        /// <summary>
        /// An index from the end counts back from the length: Value 1 with length 5 gives offset 4.
        /// </summary>
        public int GetOffset(int length) => IsFromEnd ? length - Value : Value;

        public static implicit operator Index(int value) => new Index(value);
    }

    public readonly struct Range
    {
        public Range(Index start, Index end)
        {
            Start = start;
            End = end;
        }

        public Index Start { get; }

        public Index End { get; }
    }
}
