namespace AlsaTec.Interface
{
    /// <summary>
    /// Pairs a ZuoFaID with its name, both kept as strings.
    /// </summary>
    public class CaiPuDishZuoFa
    {
        public string ZuoFaID;
        public string Name;//做法的名称
    }
}
