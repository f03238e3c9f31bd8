/*
 * Shows a modal loading form that runs a worker. The form and the caller's argument are bundled in
 * an ExpandoObject and handed to the form with the work, and ShowDialog blocks the caller until
 * the form closes.
 */
using System.Windows.Forms;
using System.Threading;

namespace AlsaTec.OEMForm
{
    /// <summary>
    /// 用于显示Loading按钮操作 
    /// </summary>
    public class LoadingHelper
    {

        public static void ShowLoading(string message, Form ownerForm, ParameterizedThreadStart work, object workArg = null)
        {
            FormLoading frmLoading = new FormLoading(message);
            dynamic workInfo = new System.Dynamic.ExpandoObject();
            workInfo.Form = frmLoading;
            workInfo.WorkArg = workArg;
            frmLoading.SetWorkAction(work, workInfo);
            frmLoading.ShowDialog(ownerForm);
        }
    }
}
