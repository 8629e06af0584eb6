namespace PropertyFuzeData
{
    /// <summary>
    /// The outcome of a call that carries a list of values: ReturnCode 0 is success, anything else a failure.
    /// </summary>
    public class PFDataResponse<T>
    {
        public int ReturnCode { get; set; }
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
