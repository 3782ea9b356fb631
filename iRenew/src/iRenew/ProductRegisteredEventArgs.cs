using System;

namespace iRenew
{
    /// <summary>
    /// Carries whether a product registration succeeded.
    /// </summary>
    public class ProductRegisteredEventArgs : EventArgs
    {
        public bool RegOK;
    }
}
