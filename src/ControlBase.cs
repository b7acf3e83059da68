using System.Threading;
using System.Threading.Tasks;
using Configuration.Generator.Conventions;
using Teltonika.WPF.Base;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// The base of every control view model.
    /// </summary>
    public abstract class ControlBase : BindableBase
    {
        public abstract ControlType ControlType { get; }

        public virtual bool AllowIoScan => false;

        /// <summary>
        /// Only controls that allow an IO scan have something to scan.
        /// </summary>
        public virtual Task CustomControlScan(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
    }
}
