using Xunit;

namespace Zenrator.Tests
{
    public class RulesTests
    {
        [Fact]
        public void SetRaisesChangedOnEveryCallAndGetReturnsTheLastValue()
        {
            var trigger = new MyEventTrigger();
            int raised = 0;
            trigger.Changed += (sender, e) => raised++;
            trigger.Set(5);
            trigger.Set(5);
            // Set raises Changed even when the value is unchanged, so two identical calls count
            // twice.
            Assert.Equal(2, raised);
            Assert.Equal(5, trigger.Get());
        }

        [Fact]
        public void WrappedTextSplitsALongWordAndLeavesShortTextAsItIs()
        {
            var functions = new Functions();
            Assert.Equal("Short Track", functions.GetWrappedText("Short Track", 27, true));
            // A word longer than the width 27 is cut after 27 characters:
            // "Supercalifragilisticexpiali" is 27 long, leaving "docious".
            Assert.Equal("Go\nSupercalifragilisticexpiali\ndocious", functions.GetWrappedText("Go Supercalifragilisticexpialidocious", 27, true));
        }

        [Fact]
        public void RemoveDiacriticsKeepsTheBaseLettersAndPassesNull()
        {
            var functions = new Functions();
            Assert.Equal("Beyonce and Sigur Ros", functions.RemoveDiacritics("Beyoncé and Sigur Rós"));
            // Null passes through instead of throwing.
            Assert.Null(functions.RemoveDiacritics(null));
        }
    }
}
