namespace System
{
    /// <summary>
    /// An index from the start or from the end (^n), as Unity's .NET Standard 2.1 profile has it and .NET Framework 4.8
    /// lacks; the compiler needs it, with <see cref="Range"/>, for a slice such as name[..3].
    /// </summary>
    public readonly struct Index
    {
        public Index(int value, bool fromEnd = false)
        {
            Value = value;
            IsFromEnd = fromEnd;
        }

        public int Value { get; }

        public bool IsFromEnd { get; }

        public int GetOffset(int length) => IsFromEnd ? length - Value : Value;

        public static implicit operator Index(int value) => new Index(value);
    }

    /// <summary>A range of indexes, start included, end excluded.</summary>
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
