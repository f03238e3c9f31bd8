/*
 * Picks the generator from the local diancaibao setting, compared ignoring case: null or empty, BL
 * and BLJS give BLGenerator, LX gives LXGenerator and KYJ gives KYJGenerator.
 */
using System;

namespace AlsaTec.DianCaiBao
{
    public class DianCaiBaoDataGeneratorFactory
    {
        public static IDianCaiBaoDataGenerator GetGenerator()
        {
            string dianCaiBaoMode = Common.getLocalSettings("diancaibao");
            if (string.IsNullOrEmpty(dianCaiBaoMode))
            {
                return new BLGenerator();
            }
            else
            {
                if ("BL".Equals(dianCaiBaoMode, StringComparison.CurrentCultureIgnoreCase) 
                    || "BLJS".Equals(dianCaiBaoMode, StringComparison.CurrentCultureIgnoreCase))
                {
                    return new BLGenerator();
                }
                else if ("LX".Equals(dianCaiBaoMode, StringComparison.CurrentCultureIgnoreCase))
                {
                    return new LXGenerator();
                }
                else if ("KYJ".Equals(dianCaiBaoMode, StringComparison.CurrentCultureIgnoreCase))
                {
                    return new KYJGenerator();
                }
                else
                {
                    // Any other non-empty value, including a misspelling, falls back to
                    // KYJHXGenerator.
                    return new KYJHXGenerator();
                }
            }            
        }
    }
}
