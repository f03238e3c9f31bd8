/*
 * Holds a name paired with a money amount.
 */
namespace ViceScreen
{
    public class Cash
    {
        public string Name { get; set; }
        public double Money { get; set; }
    }
}
