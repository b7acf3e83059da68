using System;
using System.Net.Sockets;
using Stubs;
using Teltonika.WPF.Base;
using UI.Core.Communication;
using Xunit;

// ResourceLocator and Messenger are shared by the whole program, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UI.Core.Tests
{
    /// <summary>
    /// Starts a device stand-in and registers a CommandExecutor connected to it, as the program does.
    /// </summary>
    public abstract class DeviceTestBase : IDisposable
    {
        private readonly TcpClient _client;

        protected DeviceTestBase()
        {
            _client = new TcpClient("127.0.0.1", Device.Port);
            Executor = new CommandExecutor(_client.GetStream());
            ResourceLocator.Register(nameof(CommandExecutor), Executor);
        }

        protected DeviceStandIn Device { get; } = new DeviceStandIn();

        protected CommandExecutor Executor { get; }

        public void Dispose()
        {
            _client.Dispose();
            Device.Dispose();
        }
    }
}
