namespace PropertyFuzeData
{
    /// <summary>
    /// The outcome of a call: ReturnCode 0 is success, anything else a failure.
    /// </summary>
    public class PFDataResponse
    {
        public int ReturnCode { get; set; }
    }

    /// <summary>
    /// A response that carries a list of values.
    /// </summary>
    public class PFDataResponse<T> : PFDataResponse
    {
        public List<T>? ValueList { get; set; }

        /// <summary>
        /// The values, or an empty list when the call failed or gave none.
        /// </summary>
        public List<T> ValueListOrEmpty()
        {
            return ReturnCode == 0 && ValueList != null ? ValueList : new List<T>();
        }
    }
}
