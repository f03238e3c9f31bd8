/*
 * Raises PropertyChanged by property name, and passes a new value to a ChangedHandler callback
 * unless it repeats a nonzero old value.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;

namespace AlsaTec.Weight
{
    public class WeightTool
    {
        //声明事件
        public event PropertyChangedEventHandler PropertyChanged;

        //属性更改处理函数
        public virtual void OnPropertyChanged(String propertyName)
        {
            // The local copy keeps an unsubscribe between the null check and the call from leaving
            // a null delegate.
            PropertyChangedEventHandler handle = PropertyChanged;
            if (handle != null)
            {
                handle(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void OnChanged(object sender, object v, object old, ChangedHandler hander)
        {
            // Equal zeros still fire (v=0, old=0 calls hander) but v=5, old=5 is skipped; a null v
            // or one Convert.ToDecimal cannot convert throws here.
            if (!(v.Equals(old) && Convert.ToDecimal(v)!=0) && hander!=null)
            {
                hander(sender, v);
            }
        }
    }
}
