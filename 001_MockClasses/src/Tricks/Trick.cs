/*
 * A purchasable trick whose unlock state lives in a recorder, whose level requirement is checked
 * against a level monitor and whose action is carried out by a runnable. Buying spends cores,
 * records the purchase and raises TrickPurchased; gifting records the purchase without spending
 * cores. Begin, End and Abort forward to the runnable under different unlock and level checks.
 */
namespace Tricks
{
    public class Trick
    {
        // Delegates
        public  delegate void TrickDelegate(Trick trick);

        //Events
        public event TrickPurchasedDelegate TrickPurchased;
        public event TrickGiftedDelegate TrickGifted;
        public event TrickUsedDelegate TrickUsed;
        public delegate void TrickGiftedDelegate(Trick trick);
        public delegate void TrickPurchasedDelegate(Trick trick);
        public delegate void TrickUsedDelegate(Trick trick);

        // Members
        ITrickRecorder m_trickRecorder;
        ICoresUser m_coresUser;
        ITrickRunnable m_runnable;
        ILevelMonitor m_levelMonitor;

        bool m_hiddenInSupplyDrop = false;
        bool m_unlockedByCodeRedemption = false;
        bool m_unlockedByDefault = false;

        /// <summary>
        /// CanBuy and Buy need coresUser and recorder, Gift needs recorder, and Abort needs
        /// runnable. IsUnlocked and IsAvailableForLevel report false when their dependency is null.
        /// </summary>
        public Trick(ITrickRecorder recorder, ICoresUser coresUser, ITrickRunnable runnable, ILevelMonitor levelMonitor)
        {
            m_trickRecorder = recorder;
            m_coresUser = coresUser;
            m_runnable = runnable;
            m_levelMonitor = levelMonitor;
        }

        public ITrickRunnable Runnable
        {
            get
            {
                return m_runnable;
            }
        }

        public bool IsUnlocked
        {
            get
            {
                // Unlock state is read from the recorder on every access, so a trick is unlocked
                // after Buy, Gift or UnlockedByDefault has recorded it.
                return m_trickRecorder != null && m_trickRecorder.HasUnlocked( this );
            }
        }

        /// <summary>
        /// Without a level monitor a trick is never available.
        /// </summary>
        public bool IsAvailableForLevel
        {
            get
            {
                // Example: Level 3 with RequiredLevel 5 gives false; Level 5 gives true.
                return m_levelMonitor != null && m_levelMonitor.Level >= RequiredLevel;
            }
        }

        public string Name
        {
            get;
            set;
        }

        public string Id
        {
            get;
            set;
        }

        public bool IsHiddenInSupplyDrop
        {
            get { return m_hiddenInSupplyDrop; }
            set { m_hiddenInSupplyDrop = value; }
        }

        public bool UnlockedByCodeRedemption
        {
            get { return m_unlockedByCodeRedemption; }
            set { m_unlockedByCodeRedemption = value; }
        }

        public int RequiredLevel { get; set; }

        public bool UnlockedByDefault
        {
            get { return m_unlockedByDefault; }
            // Setting true records a purchase at once; setting false only clears the flag and
            // leaves any recorded purchase in place.
            set
            {
                m_unlockedByDefault = value;
                if ( value && m_trickRecorder != null )
                {
                    m_trickRecorder.RecordAsPurchased( this );
                }
            }
        }

        public uint Cost
        {
            get;
            set;
        }

        public ushort RecorderBitLocation
        {
            get;
            set;
        }

        /// <summary>
        /// Example: with 100 cores, a cost of 100 can be bought but a cost of 101 cannot.
        /// </summary>
        public bool CanBuy()
        {
            return m_coresUser.Cores >= Cost;
        }

        /// <summary>
        /// Returns silently when the cost can't be covered. Otherwise it spends the cores, then
        /// records the purchase, then raises the event.
        /// </summary>
        public void Buy()
        {
            if ( !CanBuy() )
            {
                return;
            }
            m_coresUser.SpendCores( Cost );
            m_trickRecorder.RecordAsPurchased( this );
            if ( TrickPurchased != null )
            {
                TrickPurchased( this );
            }
        }

        /// <summary>
        /// Neither checks cores nor spends them; the trick is recorded as purchased regardless of
        /// cost.
        /// </summary>
        public void Gift()
        {
            m_trickRecorder.RecordAsPurchased( this );
            if ( TrickGifted != null )
            {
                TrickGifted( this );
            }
        }

        /// <summary>
        /// Requires both unlock and level. TrickUsed is raised only after the runnable has begun,
        /// and never when the runnable is missing.
        /// </summary>
        public void Begin()
        {
            if ( IsUnlocked && IsAvailableForLevel )
            {
                    if ( m_runnable == null )
                    {
                        DebugLogManager.LogWarning( "Runnable was missing", DebugLogManager.Category.Application );
                        return;
                    }
                    m_runnable.Begin();
                    if ( TrickUsed != null )
                {
                        TrickUsed( this );
                }
            }
        }

        /// <summary>
        /// Checks only unlock state, not level, so a trick that is unlocked but above the current
        /// level can still be ended.
        /// </summary>
        public void End()
        {
            if ( IsUnlocked )
            {
                if ( m_runnable != null )
                {
                m_runnable.End();
            }
            else
            {
                    DebugLogManager.LogWarning( "Runnable was missing", DebugLogManager.Category.Application );
                }
            }
        }

        /// <summary>
        /// Calls the runnable directly, without unlock or level checks.
        /// </summary>
        public void Abort()
        {
            m_runnable.Abort();
        }
    }

    public class TrickPurchasedEventArgs : System.EventArgs
    {
        public TrickPurchasedEventArgs()
        {
        }

        public Trick Trick
        {
            get;
            set;
        }
    }
}
