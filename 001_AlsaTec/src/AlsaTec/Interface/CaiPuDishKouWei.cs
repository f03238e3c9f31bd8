namespace AlsaTec.Interface
{
    /// <summary>
    /// Pairs a KouWeiID with its name, both kept as strings.
    /// </summary>
    public class CaiPuDishKouWei
    {
        public string KouWeiID;
        public string Name;
    }
}
