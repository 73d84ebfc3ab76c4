/*
 * Gives every test a fresh settings folder, plus reflection helpers that read and write Board's
 * private fields, press keys and click menu items, so tests can build any position and dice roll
 * before pressing a key.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackgammonMobile
{
    /// <summary>
    /// Base of the tests: each test gets its own application-data folder, so the settings that
    /// Board saves never touch the user's; Board's private state is read and set by reflection.
    /// </summary>
    public abstract class BoardTest
    {
        /// <summary>
        /// Includes non-public and static members so private fields and OnKeyDown can be reached.
        /// </summary>
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        protected readonly string AppData;

        protected BoardTest()
        {
            AppData = Path.Combine(Path.GetTempPath(), "backgammon-tests-" + Guid.NewGuid().ToString("N"));
            // On Unix, ApplicationData resolves to XDG_CONFIG_HOME, so LocalStorage writes under
            // this temp folder; the variable is process-wide, which is why parallel test runs are
            // turned off.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
        }

        internal static T Get<T>(object target, string name)
        {
            // An unknown field name makes GetField return null, so a mistyped name fails with
            // NullReferenceException.
            return (T)target.GetType().GetField(name, All).GetValue(target);
        }

        internal static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, All).SetValue(target, value);
        }

        internal static object Call(object target, string name, object argument)
        {
            return target.GetType().GetMethod(name, All).Invoke(target, new object[] { argument });
        }

        internal static void Press(Board board, Keys key)
        {
            Call(board, "OnKeyDown", new KeyEventArgs(key));
        }

        internal static void SetDice(Board board, int dice1, int dice2)
        {
            Set(board, "_dice1", dice1);
            Set(board, "_dice2", dice2);
            // A double gives four moves, so 2 and 2 need four key presses to end the turn.
            Set(board, "_diceCount", dice1 == dice2 ? 4 : 2);
        }

        internal static void SetPoint(Board board, int index, Chip color, int count)
        {
            object triangle = Get<Array>(board, "_chips").GetValue(index);
            Set(triangle, "Color", color);
            Set(triangle, "Count", count);
        }

        internal static void ClearPoints(Board board)
        {
            // Slots 1 to 24 are the points; the tests use 0 and 25 as Red's and Blue's borne-off
            // trays, and 26 and 27 as Blue's and Red's bars.
            for (int i = 0; i < 28; i++)
                SetPoint(board, i, Chip.Blue, 0);
        }

        internal static int Count(Board board, int index)
        {
            return Get<int>(Get<Array>(board, "_chips").GetValue(index), "Count");
        }

        internal static int Count(Board board, int index, Chip color)
        {
            object triangle = Get<Array>(board, "_chips").GetValue(index);
            return Get<Chip>(triangle, "Color") == color ? Get<int>(triangle, "Count") : 0;
        }

        internal static Chip Turn(Board board)
        {
            return Get<Chip>(board, "_turn");
        }

        internal static Board BoardOf(MainForm form)
        {
            return Get<Board>(form, "_board");
        }

        internal static void Click(MainForm form, int menu, int item)
        {
            // Menu 0 is Game and 1 is Options; the separator counts as Options item 3, so Sounds
            // is item 4.
            form.Menu.MenuItems[menu].MenuItems[item].PerformClick();
        }
    }
}
