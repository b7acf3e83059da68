/*
 * Checks that a CustomIoControl built for one custom IO name gathers matching items from every IO
 * configuration, in order, and fills in their values from the device while it scans. The test
 * class also serves as the control's configuration provider, handing it a fixed configuration. The
 * scan runs until a 1000 ms token cancels it.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Configuration.Generator;
using Configuration.Generator.Shared.XmlModels;
using Teltonika.Functional;
using UI.Core.Factory.Controls;
using Xunit;
using DeviceConfiguration = Configuration.Generator.Shared.XmlModels.Configuration;

namespace UI.Core.Tests
{
    public class CustomIoControlTests : DeviceTestBase, IConfigurationProvider
    {
        /// <summary>
        /// "Fuel" is on IO 1 in the first group and on IO 4 and 5 in the second; "Doors" and the
        /// unnamed Ignition item must not appear.
        /// </summary>
        private readonly DeviceConfiguration _configuration = new DeviceConfiguration
        {
            IoConfigurations =
            {
                new IoConfiguration
                {
                    IoItems =
                    {
                        new IoItem { Name = "Fuel level", IoId = 1, CustomIoItemName = "Fuel" },
                        new IoItem { Name = "Door 1", IoId = 2, CustomIoItemName = "Doors" },
                        new IoItem { Name = "Ignition", IoId = 3 }
                    }
                },
                new IoConfiguration
                {
                    IoItems =
                    {
                        new IoItem { Name = "Fuel rate", IoId = 4, CustomIoItemName = "Fuel" },
                        new IoItem { Name = "Fuel used", IoId = 5, CustomIoItemName = "Fuel" }
                    }
                }
            }
        };

        /// <summary>
        /// Always succeeds, so the control works from this exact object.
        /// </summary>
        public Result<DeviceConfiguration> Provide()
        {
            return Result.Ok(_configuration);
        }

        [Fact]
        public async Task ShowsOnlyMatchingItemsAndScansTheirValuesUntilCancelled()
        {
            var control = new CustomIoControl(new UiControl { CustomIoItemName = "Fuel" }, this);
            // Values are keyed by IO id, so rows for IO 1 and 4 get "57" and "3".
            Device.IoValues[1] = "57";
            Device.IoValues[4] = "3";

            // IO 5 is missing from the device, so its row keeps no value.
            using (var scan = new CancellationTokenSource(1000))
            {
                // The scan ends only through cancellation; ThrowsAnyAsync also accepts derived
                // exceptions such as TaskCanceledException.
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => control.CustomControlScan(scan.Token));
            }

            Assert.Equal(new[] { "Fuel level", "Fuel rate", "Fuel used" }, control.Model.Rows.Select(row => row.Item.Name));
            // IO 5 has no value on the device, so its row stays null.
            Assert.Equal(new[] { "57", "3", null }, control.Model.Rows.Select(row => row.Value));
            // Building the rows must leave the first group with all three of its items.
            Assert.Equal(3, _configuration.IoConfigurations[0].IoItems.Count);
        }
    }
}
