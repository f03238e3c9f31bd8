/*
 * A read-only view of dish orders: the full list, one observable page of it, the current page
 * number and a maximum page value.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using IxneVio.Entity.Biz;

namespace IxneVio.Biz.Infterfaces
{
    public interface IDishOrderManager
    {
        int CurrentPageNo { get; }
        int MaxPage { get; }
        List<DishOrder> DishOrders { get; }
        ObservableCollection<DishOrder> CurrentPage { get; }
    }
}
