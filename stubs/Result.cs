// Stand-in for the maker's shared functional library, which no registry serves: the outcome of an
// operation, either a success or a failure with an error text.
namespace Teltonika.Functional
{
    public class Result
    {
        protected Result(bool isSuccess, string error)
        {
            IsSuccess = isSuccess;
            Error = error;
        }

        public bool IsSuccess { get; }

        public bool IsFailure => !IsSuccess;

        public string Error { get; }

        public static Result<T> Ok<T>(T value)
        {
            return new Result<T>(true, null, value);
        }

        public static Result<T> Fail<T>(string error)
        {
            return new Result<T>(false, error, default(T));
        }
    }
}
