/*
 * Samples total processor usage once a second on a Windows Forms timer and keeps sliding one- and
 * three-minute windows of samples. A one-minute average of 40 or more asks the main form to
 * degrade quality, and a three-minute average under 30 asks it to upgrade; after either request
 * both windows start again empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace DalteLio
{
    class CPUMonitor {
        /// <summary>
        /// Each queue gets every sample, and once it holds its window's count it is averaged and
        /// its oldest sample dropped, so it stays a sliding window of the last 60 or 180 one-second
        /// samples.
        /// </summary>
        Queue<float> cpu_usage_queue_one_min = new Queue<float>();
        Queue<float> cpu_usage_queue_three_min = new Queue<float>();
        bool cpu_counter_init = false;
        PerformanceCounter cpu_counter;
        System.Windows.Forms.Timer cpu_monitor_timer = null;
        float last_cpu_usage_average = 0.0f;

        public CPUMonitor() {
            try {
                cpu_counter = new PerformanceCounter("Processor", "% Processor Time", "_Total");

                cpu_monitor_timer = new System.Windows.Forms.Timer();
                cpu_monitor_timer.Interval = 1000;
                cpu_monitor_timer.Tick += on_cpu_monitor_timer_ticks;
                cpu_monitor_timer.Start();
                // Set only after the counter and timer were both created, so the tick handler
                // reads the counter only when setup succeeded.
                cpu_counter_init = true;
            }
            catch (Exception msg) {
                if (cpu_monitor_timer != null) {
                    if (cpu_monitor_timer.Enabled) {
                        cpu_monitor_timer.Stop();
                    }
                }
                cpu_counter_init = false;
                DalteLio.static_inst.DebugPrint(msg.Message);
            }
        }

        ~CPUMonitor() {
            if (cpu_monitor_timer != null) {
                if (cpu_monitor_timer.Enabled) {
                    cpu_monitor_timer.Stop();
                }
            }
        }

        void on_cpu_monitor_timer_ticks(object sender, EventArgs e) {
            if (cpu_counter_init) {
                float cpu_usage = cpu_counter.NextValue();
                cpu_usage_queue_one_min.Enqueue(cpu_usage);
                cpu_usage_queue_three_min.Enqueue(cpu_usage);
                // -1 marks a window that is not full yet; it never reaches the 40 threshold and is
                // excluded from the under-30 test.
                float cpu_usage_avg_1_min = -1.0f;
                float cpu_usage_avg_3_min = -1.0f;
                if(cpu_usage_queue_one_min.Count >= 60) {
                    cpu_usage_avg_1_min = cpu_usage_queue_one_min.Average();
                    cpu_usage_queue_one_min.Dequeue();
                }
                if (cpu_usage_queue_three_min.Count >= 180) {
                    cpu_usage_avg_3_min = cpu_usage_queue_three_min.Average();
                    cpu_usage_queue_three_min.Dequeue();
                }
                // Degrade wins over upgrade on the same tick. Clearing both queues after either
                // request means the next decision waits for 60 or 180 fresh samples.
                if (cpu_usage_avg_1_min >= 40.0f) {
                    if (DalteLio.static_inst.OnQoSDegrade()) {
                        DalteLio.static_inst.DebugPrint("CPU usage over 40% in last 1 mins. Do degrade.");
                    }
                    cpu_usage_queue_one_min.Clear();
                    cpu_usage_queue_three_min.Clear();
                }
                else if(cpu_usage_avg_3_min < 30.0f && cpu_usage_avg_3_min != -1.0f) {
                    if (DalteLio.static_inst.OnQoSUpgrade()) {
                        DalteLio.static_inst.DebugPrint("CPU usage under 30% in last 3 mins. Do upgrade.");
                    }
                    cpu_usage_queue_one_min.Clear();
                    cpu_usage_queue_three_min.Clear();
                }
            }
        }
    }
}
