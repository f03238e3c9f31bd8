namespace AlsaTec.Interface
{
    /// <summary>
    /// Carries one order's header values as strings, such as TableID, Person and Comment.
    /// </summary>
    public class CaiPuOrder
    {
        public string lsh;
        public string BillID;
        public string FlowID;
        public string TableID;
        public string IsOpen;
        public string Person;
        public string Comment;
        public string OrderPerson;

        /// <summary>
        /// Dishes holds all of the order's dishes in one string field.
        /// </summary>
        public string Dishes;
    }
}
