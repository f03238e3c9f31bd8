namespace AlsaTec.Interface
{
    /// <summary>
    /// Holds a result as four string auto-properties, unlike the field-only classes beside it.
    /// </summary>
    public class CaiPuResultDate
    {
        public string ResultType { get; set; }
        public string Message { get; set; }
        public string BillID { get; set; }
        public string Data { set; get; }
    }
}
