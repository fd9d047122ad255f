/*
 * Each test gets a new scratch folder with a customfiles subfolder. The constructor makes that
 * folder the current directory and Dispose removes it, so the handler's relative fallbacks to
 * customfiles resolve inside it. The assembly attribute turns off parallel tests in the whole test
 * assembly, which matters because the current directory belongs to the whole process. Each test
 * writes JSON with Write, calls one of the handler's Read methods and checks its getters.
 * RoomRects hides the twelve ref arguments of the per-room getters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DalteLio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalteLio.Tests
{
    /// <summary>
    /// Reads the program's JSON files from a scratch folder that stands in for the output folder.
    /// </summary>
    public class JSONHandlerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own folder name. The
        /// "N" format leaves the hyphens out.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "daltelio-json-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is read when the field is set, before the constructor changes the directory, so
        /// Dispose can put the old directory back.
        /// </summary>
        readonly string previous_dir = Directory.GetCurrentDirectory();
        readonly JSONHandler handler = new JSONHandler();

        public JSONHandlerTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "customfiles"));
            Directory.SetCurrentDirectory(dir);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previous_dir);
            // The old directory is restored first, so the scratch folder is no longer current when
            // it is deleted recursively.
            Directory.Delete(dir, true);
        }

        string Write(string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void A_version_1_0_config_is_converted_with_the_default_rooms()
        {
            // A 1.0 file stores the focus rect as x, y, w and h. Reading it turns that into four
            // corners, clockwise from the top left: x+w = 0.75 and y+h = 0.4 give (0.25,0.1),
            // (0.75,0.1), (0.75,0.4) and (0.25,0.4).
            string path = Write("v10.json", "{\"version\":1.0,\"focus_mode\":false,\"camera_name\":[\"Cam A\"]," +
                "\"manual_focus_rect\":[{\"x\":0.25,\"y\":0.1,\"w\":0.5,\"h\":0.3}]}");

            handler.ReadCustomConfigFile(path);

            Assert.False(handler.GetEnableFocusMode());
            Assert.Equal(new[] { "Cam A" }, handler.GetCameraNames());
            float x1 = 0, y1 = 0, x2 = 0, y2 = 0, x3 = 0, y3 = 0, x4 = 0, y4 = 0;
            handler.GetManualFocusRect(0, ref x1, ref y1, ref x2, ref y2, ref x3, ref y3, ref x4, ref y4);
            Assert.Equal(new[] { 0.25f, 0.1f, 0.75f, 0.1f, 0.75f, 0.4f, 0.25f, 0.4f }, new[] { x1, y1, x2, y2, x3, y3, x4, y4 });
            // A 1.0 file has no rooms, so the conversion fills in default rooms with 2, 3 and 4
            // rects and sets the selected room to 0.
            Assert.Equal(new[] { 2, 3, 4 }, new[] { RoomRects(1).Count, RoomRects(2).Count, RoomRects(3).Count });
            Assert.Equal(0, handler.GetSelectedRecordROIs());
        }

        [Fact]
        public void A_version_1_1_config_is_read_as_written_and_saved_back()
        {
            // A 1.1 file stores the corners as written. Room 2 is missing from it and reads back
            // as an empty list.
            string path = Write("v11.json", "{\"version\":1.1,\"roi_record_index\":2,\"multi_pip_mode\":true," +
                "\"roi_record1\":[{\"x1\":0.1,\"y1\":0.1,\"x2\":0.2,\"y2\":0.1,\"x3\":0.2,\"y3\":0.2,\"x4\":0.1,\"y4\":0.2}]}");

            handler.ReadCustomConfigFile(path);
            Assert.Equal(2, handler.GetSelectedRecordROIs());
            Assert.True(handler.GetEnableMultiPIPMode());
            Assert.Single(RoomRects(1));
            Assert.Empty(RoomRects(2));

            // Saving to the same path and reading it again shows that the new selected room is
            // written out.
            handler.SetSelectedRecordROIs(3);
            handler.SaveCustomConfigFile(path);
            handler.ReadCustomConfigFile(path);
            Assert.Equal(3, handler.GetSelectedRecordROIs());
        }

        [Fact]
        public void A_missing_config_falls_back_to_customfiles_and_one_without_version_throws()
        {
            Write(Path.Combine("customfiles", "Custom config.json"), "{\"version\":1.1,\"default_display_mode\":7}");
            // The path is missing, so the handler reads customfiles/Custom config.json relative to
            // the current directory, which is why the constructor changes it.
            handler.ReadCustomConfigFile(Path.Combine(dir, "absent.json"));
            Assert.Equal(7, handler.GetDefaultDisplayMode());

            string path = Write("noversion.json", "{\"focus_mode\":true}");
            // A file without a version is rejected with an exception. ThrowsAny accepts any
            // exception type.
            Assert.ThrowsAny<Exception>(() => handler.ReadCustomConfigFile(path));
        }

        [Fact]
        public void Presets_are_read_and_only_the_one_named_Custom_takes_new_values()
        {
            string path = Write("Presets.json", "[{\"name\":\"Bright\",\"ev_value\":1.0},{\"name\":\"Custom\",\"gamma_value\":3}]");
            handler.ReadPresets(path);

            var custom = new JSONHandler.PresetItems { name = "Custom", lighting_value = 40 };
            // The Custom entry is replaced by the same object that is passed in, not by a copy, as
            // Assert.Same shows below. Bright is left as it was.
            handler.SetNewCustomPresetValue(custom);
            // The flicker level is written into every preset, not only Custom.
            handler.SetPresetsFlickerValue(2);

            List<JSONHandler.PresetItems> presets = handler.GetPresets();
            Assert.Equal(new[] { "Bright", "Custom" }, presets.ConvertAll(p => p.name));
            Assert.Same(custom, presets[1]);
            Assert.All(presets, p => Assert.Equal(2, p.flickr_level));
            JSONHandler.PresetItems found = null;
            // The name lookup is case-sensitive: "custom" misses the entry named Custom.
            Assert.False(handler.GetPresetByName("custom", ref found));
            Assert.True(handler.GetPresetByName("Bright", ref found));
            Assert.Equal(1.0f, found.ev_value);
        }

        [Fact]
        public void Localized_strings_fall_back_to_Localization_json_then_to_the_built_in_texts()
        {
            string culture_file = Write("Localization_de-DE.json", "{\"menu_quit\":\"Beenden\"}");
            // The culture file sets only menu_quit. Every other string keeps its built-in English
            // text.
            Assert.True(handler.ReadLocalizedStrings(culture_file));
            Assert.Equal("Beenden", handler.GetLocalizedStrings().menu_quit);
            Assert.Equal("Edit", handler.GetLocalizedStrings().menu_edit_name);

            string absent = Path.Combine(dir, "Localization_fr-FR.json");
            // With no culture file and no customfiles/Localization.json, the call returns false
            // and the strings go back to the built-in texts, so Beenden is gone.
            Assert.False(handler.ReadLocalizedStrings(absent));
            Assert.Equal("Quit", handler.GetLocalizedStrings().menu_quit);

            Write(Path.Combine("customfiles", "Localization.json"), "{\"menu_quit\":\"Salir\"}");
            Assert.True(handler.ReadLocalizedStrings(absent));
            Assert.Equal("Salir", handler.GetLocalizedStrings().menu_quit);
        }

        /// <summary>
        /// Only the ROI list is returned and the other outputs are dropped. Any room number other
        /// than 1 or 2 reads room 3.
        /// </summary>
        List<JSONHandler.Rect_points> RoomRects(int room)
        {
            List<JSONHandler.Rect_points> rois = null, ignore = null, fix = null;
            float base_pos = 0, crop = 0;
            int fov = 0, mode = 0, preset = 0;
            bool mirror = false, projection = false, tracking = false;
            JSONHandler.PresetItems values = null;
            if (room == 1)
                handler.GetRecordRect1List(ref rois, ref ignore, ref base_pos, ref fov, ref mirror, ref crop, ref mode, ref fix, ref projection, ref preset, ref tracking, ref values);
            else if (room == 2)
                handler.GetRecordRect2List(ref rois, ref ignore, ref base_pos, ref fov, ref mirror, ref crop, ref mode, ref fix, ref projection, ref preset, ref tracking, ref values);
            else
                handler.GetRecordRect3List(ref rois, ref ignore, ref base_pos, ref fov, ref mirror, ref crop, ref mode, ref fix, ref projection, ref preset, ref tracking, ref values);
            return rois;
        }
    }
}
