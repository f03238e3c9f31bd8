/*
 * Holds a weight reading as a string and reports each assignment through the base change handling
 * and a WeightValue property-change notification.
 */
namespace AlsaTec.Weight
{
    public delegate void ChangedHandler(object sender, object v);

    public class Weight : WeightTool
    {
        private string weightValue = string.Empty;

        public event ChangedHandler ChangeWeight;

        public virtual string WeightValue         //定义属性
        {

            get { return weightValue; }

            set
            {
                // The old value is still in the field here, so OnChanged receives both new and
                // previous readings.
                base.OnChanged(this, value, weightValue, ChangeWeight);
                weightValue = value;
                OnPropertyChanged("WeightValue");
            }
        }


        public Weight()
        {

        }


    }
}
