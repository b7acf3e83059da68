// Stand-in for the maker's shared functional library, which no registry serves: the outcome of an
// operation that gives a value when it succeeds.
namespace Teltonika.Functional
{
    public class Result<T> : Result
    {
        internal Result(bool isSuccess, string error, T value)
            : base(isSuccess, error)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
