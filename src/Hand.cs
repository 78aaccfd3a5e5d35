/*
 * Keeps a player's cards in a list that callers read and change directly through Cards. The player
 * classes lock on the Hand object around those changes.
 */
using System;
using System.Collections.Generic;

namespace MinnesotaWhist
{
    public class Hand
    {
        private List<Card> m_oCards;

        public List<Card> Cards
        {
            get
            {
                return m_oCards;
            }
        }

        public int Count
        {
            get
            {
                return m_oCards.Count;
            }
        }

        public Hand()
        {
            m_oCards = new List<Card>();
        }

        public void Clear()
        {
            m_oCards.Clear();
        }

        public void Sort()
        {
            m_oCards.Sort();
        }

        /// <summary>
        /// Sorts with Card's own comparison and then reverses the list, giving descending order.
        /// </summary>
        public void ReverseSort()
        {
            m_oCards.Sort();
            m_oCards.Reverse();
        }
    }
}
