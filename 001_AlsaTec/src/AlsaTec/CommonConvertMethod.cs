/*
 * Maps a coupon-type code to its Chinese display label. Codes 1, 2, 3 and 6 each have a label, any
 * other code returns an empty string, and a null code throws.
 */
using System;

namespace AlsaTec
{
    public class CommonConvertMethod
    {
        public static string QuanNameConvertToChineseName(string type)
        {
            string result = string.Empty;
            if (type.Equals("1"))
            {
                result = "现金券";
            }
            else if (type.Equals("2"))
            {
                result = "菜品券";
            }
            else if (type.Equals("3"))
            {
                result = "折扣券";
            }
            else if (type.Equals("6"))
            {
                result = "单品券";
            }
            return result;
        }
    }
}
