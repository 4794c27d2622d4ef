/*
 * Handler signature for driver install process events: sender plus plain EventArgs.
 */
using System;

namespace ZalnoVio
{
    public delegate void DriverInstallProcessEventHandler(object sender, EventArgs e);
}
