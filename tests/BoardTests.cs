/*
 * Drives a two-player Board through key presses and reflected state, checking dice use, hits and
 * the bar, blocked points, bearing off, winning and passing. Red moves from 24 down toward its
 * tray at 0 and Blue from 1 up toward 25, so a Red chip on p with die d lands on p − d.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Xunit;

namespace BackgammonMobile
{
    public class BoardTests : BoardTest
    {
        private int _dialogsClosed;

        private static Board NewBoard()
        {
            Board board = new Board();
            board.NewGame(false);
            return board;
        }

        [Fact]
        public void KeysMoveTheSelectedChipByItsDieAndDoublesGiveFourMoves()
        {
            using (Board board = NewBoard())
            {
                SetDice(board, 3, 5);
                Assert.True((bool)Call(board, "IsInputKey", Keys.Right));
                // Right moves the selection from point 24 to Red's stack on 13.
                Press(board, Keys.Right);
                Assert.Equal(13, Get<int>(board, "_selectedIndex"));
                Press(board, Keys.D6);
                Assert.Equal(5, Count(board, 13));

                Press(board, Keys.D3);
                Assert.Equal(1, Count(board, 10, Chip.Red));
                Assert.Equal(0, Get<int>(board, "_dice1"));
                // NumPad5 works like D5; the selection stays on 13, so 13 − 5 = 8 makes four Red
                // chips there, and with both dice spent Blue gets a fresh roll.
                Press(board, Keys.NumPad5);
                Assert.Equal(4, Count(board, 8, Chip.Red));
                Assert.Equal(Chip.Blue, Turn(board));
                Assert.NotEqual(0, Get<int>(board, "_dice1"));
                Assert.NotEqual(0, Get<int>(board, "_dice2"));

                // The four 2s take both Blue chips from point 1 to 5, 8 pips in all.
                SetDice(board, 2, 2);
                Press(board, Keys.D2);
                Press(board, Keys.D2);
                Press(board, Keys.D2);
                Assert.Equal(Chip.Blue, Turn(board));
                Press(board, Keys.D2);
                Assert.Equal(Chip.Red, Turn(board));
                Assert.Equal(0, Count(board, 1));
                Assert.Equal(2, Count(board, 5, Chip.Blue));
            }
        }

        [Fact]
        public void AHitGoesToTheBarWhichMustBeEnteredFirst()
        {
            using (Board board = NewBoard())
            {
                // Leaves a single Blue chip on 20, one of the five from 19.
                SetPoint(board, 19, Chip.Blue, 4);
                SetPoint(board, 20, Chip.Blue, 1);
                SetDice(board, 4, 6);
                // 24 − 4 = 20 hits the Blue chip, sending it to Blue's bar at 26.
                Press(board, Keys.D4);
                Assert.Equal(1, Count(board, 26, Chip.Blue));
                Assert.Equal(1, Count(board, 20, Chip.Red));
                Press(board, Keys.D6);
                Assert.Equal(Chip.Blue, Turn(board));
                // Blue has a chip on the bar, so its turn starts with the bar selected.
                Assert.Equal(26, Get<int>(board, "_selectedIndex"));

                SetDice(board, 1, 2);
                Press(board, Keys.Right);
                Assert.Equal(26, Get<int>(board, "_selectedIndex"));
                Set(board, "_selectedIndex", 17);
                // 17 + 1 is refused because Blue must first enter its bar chip.
                Press(board, Keys.D1);
                Assert.Equal(3, Count(board, 17));
                Set(board, "_selectedIndex", 26);
                // Blue enters with die d on point d, so the 1 joins the two Blue chips there.
                Press(board, Keys.D1);
                Assert.Equal(0, Count(board, 26));
                Assert.Equal(3, Count(board, 1, Chip.Blue));
            }
        }

        [Fact]
        public void APointOfTwoEnemyChipsIsRefused()
        {
            using (Board board = NewBoard())
            {
                SetDice(board, 1, 3);
                Press(board, Keys.Right);
                // 13 − 1 = 12 holds five Blue chips, so the move is refused and die 1 stays
                // unused.
                Press(board, Keys.D1);
                Assert.Equal(5, Count(board, 13));
                Assert.Equal(5, Count(board, 12, Chip.Blue));
                Assert.Equal(1, Get<int>(board, "_dice1"));
            }
        }

        [Fact]
        public void AllChipsHomeShowTheTrayAndFifteenOffWin()
        {
            using (Board board = NewBoard())
            {
                ClearPoints(board);
                SetPoint(board, 7, Chip.Red, 1);
                SetPoint(board, 6, Chip.Red, 14);
                SetPoint(board, 24, Chip.Blue, 15);
                SetDice(board, 6, 1);
                Set(board, "_selectedIndex", 6);
                // 6 − 6 = 0 would bear off, but the Red chip on 7 is not home yet.
                Press(board, Keys.D6);
                Assert.Equal(14, Count(board, 6));

                Set(board, "_selectedIndex", 7);
                // 7 − 1 = 6 brings the last chip home, which shows Red's tray.
                Press(board, Keys.D1);
                Assert.True(Get<bool>(board, "_showRedExit"));
                Press(board, Keys.D6);
                Assert.Equal(1, Count(board, 0, Chip.Red));

                Set(board, "_turn", Chip.Red);
                SetPoint(board, 0, Chip.Red, 14);
                SetPoint(board, 6, Chip.Red, 0);
                SetPoint(board, 2, Chip.Red, 1);
                SetDice(board, 5, 3);
                Set(board, "_selectedIndex", 2);
                // The win message is modal and blocks inside Press, so a WinForms timer, which
                // still ticks in the dialog's message loop, closes it after 200 ms.
                Timer closer = new Timer();
                closer.Interval = 200;
                closer.Tick += CloseDialogs;
                closer.Start();
                // 2 − 5 overshoots, but no Red chip is farther back, so it bears off as the
                // fifteenth and ends the game.
                Press(board, Keys.D5);
                closer.Dispose();
                Assert.Equal(15, Count(board, 0, Chip.Red));
                Assert.Equal(1, _dialogsClosed);
                Assert.True(Get<bool>(board, "_gameOver"));

                SetPoint(board, 10, Chip.Red, 1);
                Set(board, "_selectedIndex", 10);
                Press(board, Keys.D3);
                Assert.Equal(1, Count(board, 10));
            }
        }

        private void CloseDialogs(object sender, EventArgs e)
        {
            // Copied first because closing a form removes it from OpenForms during the loop.
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                _dialogsClosed++;
                form.Close();
            }
        }

        [Fact]
        public void BearingOffPastTheTrayTakesOnlyTheFarthestBackChip()
        {
            using (Board board = NewBoard())
            {
                ClearPoints(board);
                SetPoint(board, 4, Chip.Red, 1);
                SetPoint(board, 2, Chip.Red, 14);
                SetPoint(board, 24, Chip.Blue, 15);
                Set(board, "_showRedExit", true);
                SetDice(board, 5, 3);
                Set(board, "_selectedIndex", 2);
                // 2 − 5 overshoots while a chip on 4 is farther back, so it is refused.
                Press(board, Keys.D5);
                Assert.Equal(14, Count(board, 2));
                Set(board, "_selectedIndex", 4);
                // From 4, the farthest back, the overshooting 5 bears off.
                Press(board, Keys.D5);
                Assert.Equal(1, Count(board, 0, Chip.Red));

                // A hit chip must come home again before its side bears off.
                SetPoint(board, 2, Chip.Red, 13);
                SetPoint(board, 3, Chip.Red, 1);
                SetPoint(board, 24, Chip.Blue, 14);
                SetPoint(board, 26, Chip.Blue, 1);
                Set(board, "_turn", Chip.Blue);
                Set(board, "_selectedIndex", 26);
                // With the 3 still unused, Blue enters on 3 and hits the lone Red chip there,
                // sending it to Red's bar at 27.
                Press(board, Keys.D3);
                Set(board, "_turn", Chip.Red);
                SetDice(board, 5, 2);
                Set(board, "_selectedIndex", 27);
                // Red enters with die d on 25 − d, here 20, outside its home.
                Press(board, Keys.D5);
                Set(board, "_selectedIndex", 2);
                // Bearing off with 2 − 2 = 0 is refused while that chip on 20 is away.
                Press(board, Keys.D2);
                Assert.Equal(13, Count(board, 2));
                SetPoint(board, 20, Chip.Red, 0);
                SetPoint(board, 7, Chip.Red, 1);
                Set(board, "_selectedIndex", 7);
                Press(board, Keys.D2);
                Assert.True(Get<bool>(board, "_showRedExit"));
            }
        }

        [Fact]
        public void PassIsRefusedWhileAMoveExists()
        {
            using (Board board = NewBoard())
            {
                board.Pass();
                Assert.Equal(Chip.Red, Turn(board));

                for (int i = 19; i <= 24; i++)
                    SetPoint(board, i, Chip.Blue, 2);
                // Blue holds 19 to 24, every entry point for Red's bar chip on 27, so no roll can
                // move and Pass hands the turn to Blue.
                SetPoint(board, 27, Chip.Red, 1);
                board.Pass();
                Assert.Equal(Chip.Blue, Turn(board));
            }
        }
    }
}
