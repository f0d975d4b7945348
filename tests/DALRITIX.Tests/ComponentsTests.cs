/*
 * Checks the Clamp extension on doubles and that Dropdown.OnItemSelected raises ItemSelected with
 * the given position.
 */
using DALRITIX.Components;
using Xunit;

namespace DALRITIX.Tests
{
    public class ComponentsTests
    {
        [Fact]
        public void Clamp_keeps_within_bounds_and_max_wins_when_min_is_above_it()
        {
            Assert.Equal(3, 5.0.Clamp(0, 3));
            Assert.Equal(0, (-1.0).Clamp(0, 3));
            Assert.Equal(2, 5.0.Clamp(4, 2));
        }

        [Fact]
        public void OnItemSelected_raises_the_position_and_leaves_SelectedIndex()
        {
            var dropdown = new Dropdown();
            int raised = -2;
            // Called before any handler is attached, so raising the event with no subscriber must
            // not throw; raised stays -2 until the later call.
            dropdown.OnItemSelected(1);
            dropdown.ItemSelected += (sender, e) => raised = e.SelectedIndex;
            dropdown.OnItemSelected(2);
            Assert.Equal(2, raised);
            // SelectedIndex keeps its starting -1, so OnItemSelected only raises the event.
            Assert.Equal(-1, dropdown.SelectedIndex);
        }
    }
}
