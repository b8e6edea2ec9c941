/*
 * Base for filling a caller's trick list: FillTrickList stores the list, clears it and calls the
 * subclass's BuildList, which adds tricks by passing factories to AddTrick.
 */
using System.Collections.Generic;
namespace Tricks
{
    public abstract class AbstractTrickListFactory : ITrickListFactory
    {
        private System.Collections.Generic.List<Trick> m_tricks;

        public TrickFactory TrickFactory { protected get; set; }

        public void FillTrickList(System.Collections.Generic.List<Trick> tricks)
        {
            m_tricks = tricks;
            m_tricks.Clear();
            BuildList();
        }

        protected abstract void BuildList();

        /// <summary>
        /// Does nothing before FillTrickList has stored a list, or when given a null factory;
        /// otherwise it appends the trick that factory builds.
        /// </summary>
        protected void AddTrick(TrickFactory factory)
        {
            if (m_tricks == null || factory == null)
            {
                return;
            }

            m_tricks.Add(factory.Build());
        }

        
    }
}
