/*
 * Steps a wizard through an ordered list of screen numbers instead of consecutive ones.
 * incrementIndicator is a position in ivIncrementList, and ivScreenCounter holds the screen number
 * at that position. next shows the current screen and then advances. previous steps back, shows
 * that screen and advances again, and sets cancel once the counter is at or below the first listed
 * screen.
 */
using System;


using System.Collections.Generic;
using System.Windows.Forms;


namespace leagueScheduler.classes.application 
{
    class DirectAccessWizard : ClassicWizard 
    {
        private List<int> ivIncrementList;
        private int incrementIndicator;

        /// <summary>
        /// Walks the screens pStart to pEnd. An end before the start, such as the -1 that the
        /// one-argument jumpToWizard passes, walks the start screen only.
        /// </summary>
        public DirectAccessWizard(int pStart, int pEnd) : base(pStart)
        {
            ivIncrementList = new List<int>();
            ivIncrementList.Add(pStart);
            for (int i = pStart + 1; i <= pEnd; i++)
            {
                ivIncrementList.Add(i);
            }
            incrementIndicator = 0;
            ivScreenCounter = ivIncrementList[0];
        }

        public override bool hasNext() 
        {
            return incrementIndicator < ivIncrementList.Count;
        }

        public override bool next() 
        {
            if (this.hasNext())
            {
                if(this.showScreen())
                    this.increment();
                else
                    return false;
            }

            return true;
        }

        public override bool previous() 
        {
            bool result = false;
            ivDoingPrevious = true;

            if (ivScreenCounter > this.ivIncrementList[0])
            {
                this.decrement();

                result = this.showScreen();

                if (result)
                    this.increment();
            }

            if (ivScreenCounter <= this.ivIncrementList[0])
            {
                this.setCancel(true);
            }
            
            ivDoingPrevious = false;

            return result;
        }

        private void increment() 
        {
            try
            {
                // Moving past the last entry throws, and the counter then just advances by one:
                // for the list {2,5,7}, at index 2 the counter 7 becomes 8 and hasNext turns
                // false.
                ivScreenCounter = this.ivIncrementList[++this.incrementIndicator];
            }
            catch (ArgumentOutOfRangeException)
            {
                ivScreenCounter++;
            }
        }

        private void decrement() 
        {
            try
            {
                ivScreenCounter = this.ivIncrementList[--this.incrementIndicator];
            }
            catch (ArgumentOutOfRangeException)
            {
                ivScreenCounter--;
            }
        }
    }
}
