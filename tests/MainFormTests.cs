/*
 * Runs the whole window: start-up, menu clicks, the computer's turns, saving settings and
 * resizing. Each test reaches the Board by reflection and sets up positions as BoardTests does;
 * the computer's reply has finished when Press returns.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace BackgammonMobile
{
    public class MainFormTests : BoardTest
    {
        private static int Pips(Board board, Chip color)
        {
            int pips = 0;
            for (int i = 1; i <= 24; i++)
                pips += Count(board, i, color) * (color == Chip.Blue ? 25 - i : i);
            return pips + Count(board, color == Chip.Blue ? 26 : 27) * 25;
        }

        [Fact]
        public void StartShowsTheOpeningPositionWithDiceAndTheReachablePoints()
        {
            using (MainForm form = new MainForm())
            {
                Board board = BoardOf(form);
                form.Show();
                // Drawing to a bitmap runs the paint code on the opening position.
                using (Bitmap bitmap = new Bitmap(board.Width, board.Height))
                    board.DrawToBitmap(bitmap, board.ClientRectangle);

                Assert.Equal(167, Pips(board, Chip.Red));
                Assert.Equal(167, Pips(board, Chip.Blue));
                int dice1 = Get<int>(board, "_dice1");
                int dice2 = Get<int>(board, "_dice2");
                Assert.InRange(dice1, 1, 6);
                Assert.InRange(dice2, 1, 6);
                Assert.Equal(24, Get<int>(board, "_selectedIndex"));
                // Each tip is where the selected chip lands with that die, or −1 when refused: 24
                // − 5 = 19 holds five Blue chips, while 18 to 23 are open.
                Assert.Equal(dice1 == 5 ? -1 : 24 - dice1, Get<int>(board, "_tip1"));
                Assert.Equal(dice2 == 5 ? -1 : 24 - dice2, Get<int>(board, "_tip2"));
            }
        }

        [Theory]
        [InlineData(0, typeof(Board.ComputerBasicPlayer))]
        [InlineData(1, typeof(Board.ComputerMediumPlayer))]
        [InlineData(2, typeof(Board.ComputerExpertPlayer))]
        public void TheComputerPlaysBluesWholeTurnAtTheChosenLevel(int levelItem, Type player)
        {
            using (MainForm form = new MainForm())
            {
                Board board = BoardOf(form);
                form.Show();
                // Options item 0, 1 or 2 sets the level; Game item 0 then starts a computer game
                // with that player.
                Click(form, 1, levelItem);
                Click(form, 0, 0);
                Assert.IsType(player, Get<object>(board, "_computer"));

                // Moves one Blue chip from point 1 to the bar, keeping fifteen.
                SetPoint(board, 1, Chip.Blue, 1);
                SetPoint(board, 26, Chip.Blue, 1);
                // Shifting Red off 6 leaves entry points 1 to 6 open, so Blue's bar chip can enter
                // with any roll.
                SetPoint(board, 6, Chip.Red, 0);
                SetPoint(board, 7, Chip.Red, 5);
                int bluePips = Pips(board, Chip.Blue);
                SetDice(board, 1, 2);
                // Red's two presses end its turn; the computer then plays all of Blue's, entering
                // from the bar and lowering its pip count.
                Press(board, Keys.D1);
                Press(board, Keys.D2);

                Assert.Equal(Chip.Red, Turn(board));
                Assert.Equal(0, Count(board, 26));
                Assert.True(Pips(board, Chip.Blue) < bluePips);
            }
        }

        [Fact]
        public void TheComputerBearsOffOnceAllItsChipsAreHome()
        {
            using (MainForm form = new MainForm())
            {
                Board board = BoardOf(form);
                form.Show();
                ClearPoints(board);
                // Fifteen Blue chips fill 19 to 24, with Blue's tray already shown.
                int[] home = new int[] { 3, 3, 3, 2, 2, 2 };
                for (int i = 0; i < 6; i++)
                    SetPoint(board, 19 + i, Chip.Blue, home[i]);
                Set(board, "_showBlueExit", true);
                SetPoint(board, 6, Chip.Red, 15);
                SetDice(board, 1, 2);
                Set(board, "_selectedIndex", 6);
                Press(board, Keys.D1);
                Set(board, "_selectedIndex", 6);
                Press(board, Keys.D2);

                Assert.Equal(Chip.Red, Turn(board));
                // Every Blue point 19 to 24 is occupied, so any die d bears off the chip on 25 − d
                // exactly, and each roll allows at least two off.
                Assert.True(Count(board, 25, Chip.Blue) >= 2);
            }
        }

        [Fact]
        public void LevelAndSoundsFromTheMenuReachTheBoardAndMovesPlayTheirSound()
        {
            using (MainForm form = new MainForm())
            {
                Board board = BoardOf(form);
                form.Show();
                // Options item 0 is Basic, level 1; Game item 1 starts a two-player game, so Blue
                // waits for keys.
                Click(form, 1, 0);
                Assert.Equal(1, board.Level);
                Click(form, 0, 1);
                // Toggles sounds off from the default of on that a fresh settings folder gives.
                Click(form, 1, 4);
                Assert.False(board.UseSounds);

                SetPoint(board, 20, Chip.Blue, 1);
                SetPoint(board, 19, Chip.Blue, 4);
                SetDice(board, 1, 4);
                Press(board, Keys.D1);
                Assert.Null(Get<object>(board, "_throwSound"));
                Click(form, 1, 4);
                Assert.True(board.UseSounds);
                Press(board, Keys.D4);
                // 24 − 4 = 20 hits the Blue chip, which creates _eatSound but not _throwSound.
                Assert.NotNull(Get<object>(board, "_eatSound"));
                Assert.Null(Get<object>(board, "_throwSound"));

                SetDice(board, 1, 2);
                Press(board, Keys.D1);
                // Blue, with a chip on the bar, enters with the 1, an ordinary move that creates
                // _throwSound.
                Assert.NotNull(Get<object>(board, "_throwSound"));
            }
        }

        [Fact]
        public void SettingsAreWrittenOnCloseAndReadBackAtTheNextStart()
        {
            // Not in a using block: closing the shown form disposes it, and the settings file must
            // exist before the next form reads it.
            MainForm form = new MainForm();
            form.Show();
            Click(form, 1, 1);
            Click(form, 1, 4);
            form.Close();

            Assert.Single(Directory.GetFiles(AppData, "Backgammon.xml", SearchOption.AllDirectories));
            using (MainForm next = new MainForm())
            {
                Assert.Equal(2, BoardOf(next).Level);
                Assert.False(BoardOf(next).UseSounds);
            }
        }

        [Fact]
        public void TheBoardRefitsToTheWindowAndKeepsPlaying()
        {
            using (MainForm form = new MainForm())
            {
                Board board = BoardOf(form);
                form.Show();
                Click(form, 0, 1);
                // A wide client area: the board takes the full height and leaves a margin on the
                // left.
                form.ClientSize = new Size(900, 400);
                Rectangle fit = Get<Rectangle>(board, "_board");
                Assert.Equal(board.ClientSize.Height, fit.Height);
                Assert.True(fit.X > 0);

                form.ClientSize = new Size(400, 900);
                fit = Get<Rectangle>(board, "_board");
                Assert.Equal(board.ClientSize.Width, fit.Width);
                Assert.True(fit.Y > 0);
                using (Bitmap bitmap = new Bitmap(board.Width, board.Height))
                    board.DrawToBitmap(bitmap, board.ClientRectangle);

                SetDice(board, 1, 2);
                Press(board, Keys.D1);
                Assert.Equal(1, Count(board, 23, Chip.Red));
            }
        }

        [Fact]
        public void ATwoPlayerGameAfterAComputerGameLeavesBlueToTheKeys()
        {
            using (MainForm form = new MainForm())
            {
                Board board = BoardOf(form);
                form.Show();
                Click(form, 0, 1);
                SetDice(board, 1, 2);
                Press(board, Keys.D1);
                Press(board, Keys.D2);
                Assert.Equal(Chip.Blue, Turn(board));

                SetDice(board, 1, 2);
                Press(board, Keys.D1);
                Assert.Equal(1, Count(board, 2, Chip.Blue));
            }
        }
    }
}
