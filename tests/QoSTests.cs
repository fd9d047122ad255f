/*
 * Checks the QoS level, read from m_qos_level by reflection, which starts at 3 and goes no lower
 * than 0. The first test fills the CPU monitor's sample queues until one sample is missing, so the
 * monitor's next real sample completes the window and moves the level. The second test calls
 * OnQoSDegrade and OnQoSUpgrade directly and checks each step against what the core logs.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace DalteLio.Tests
{
    /// <summary>
    /// J25 the CPU load QoS.
    /// </summary>
    public class QoSTests
    {
        static int Level(DalteLio main) { return App.Get<int>(main, "m_qos_level"); }

        [Fact]
        public void A_high_CPU_load_lowers_the_QoS_level_and_a_low_one_raises_it()
        {
            App.Run(() =>
            {
                App.NewMachineWithoutTutorial();
                DalteLio main = App.Start();
                object monitor = App.Get(App.Context, "cpu_monitor_inst");
                // The counter must be working, or no samples would come and the waits below would
                // time out.
                Assert.True(App.Get<bool>(monitor, "cpu_counter_init"));
                Assert.Equal(3, Level(main));

                // The last minute at 90 %, but for the next sample.
                Queue<float> one_minute = App.Get<Queue<float>>(monitor, "cpu_usage_queue_one_min");
                // The queue is left one short of a full minute, so the level changes only when the
                // monitor adds its next sample. That is why the test waits for the change rather
                // than asserting it at once.
                for (int i = 0; i < 59; i++) one_minute.Enqueue(90f);
                App.WaitFor(() => Level(main) == 2, "a degrade");
                // At level 2 frame drop turns on with a count of 5.
                Assert.True(App.Logged("EnableFrameDrop(True)"));
                Assert.True(App.Logged("SetFrameDropCount(5)"));

                // The last three minutes idle, but for the next sample.
                Queue<float> three_minutes = App.Get<Queue<float>>(monitor, "cpu_usage_queue_three_min");
                // 179 is the three-minute window less one sample, so the next sample completes it.
                for (int i = 0; i < 179; i++) three_minutes.Enqueue(0f);
                App.WaitFor(() => Level(main) == 3, "an upgrade");
                Assert.True(App.Logged("EnableFrameDrop(False)"));
            });
        }

        [Fact]
        public void The_levels_step_one_at_a_time_and_stop_at_their_ends()
        {
            App.Run(() =>
            {
                App.NewMachineWithoutTutorial();
                DalteLio main = App.Start();
                // Each call goes down one level: 3 to 2, then 2 to 1, which turns reinforcement
                // detection off, then 1 to 0 with a frame drop count of 2. At 0 the call returns
                // false and changes nothing.
                Assert.True(main.OnQoSDegrade());
                Assert.True(main.OnQoSDegrade());
                Assert.True(App.Logged("EnableReinforcementDetect(False)"));
                Assert.True(main.OnQoSDegrade());
                Assert.Equal(0, Level(main));
                Assert.True(App.Logged("SetFrameDropCount(2)"));
                Assert.False(main.OnQoSDegrade());

                // Going up from 0 to 1 turns reinforcement detection back on. At 3 a further
                // upgrade returns false.
                Assert.True(main.OnQoSUpgrade());
                Assert.True(App.Logged("EnableReinforcementDetect(True)"));
                Assert.True(main.OnQoSUpgrade());
                Assert.True(main.OnQoSUpgrade());
                Assert.Equal(3, Level(main));
                Assert.False(main.OnQoSUpgrade());
            });
        }
    }
}
