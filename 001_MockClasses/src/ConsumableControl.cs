/*
 * Keeps the app's view of the robot's cores and consumables and routes purchases to the robot's
 * soul control. InitWithSphero assigns the robot, which moves the soul event subscriptions to it,
 * copies its cores, binds the two consumables and then feeds them to the core products. Adding,
 * spending, using and buying go to the soul control, and the local Cores and consumable counts
 * change only when the soul's update events arrive. CoreProducts is created in Awake, so
 * InitWithSphero needs Awake to have run.
 */
using UnityEngine;
using System;
using RennoVex;
using RennoVex.Internal.Bridge;
using RennoVex.Internal.SytavanSoul;
using RennoVex.Internal.Control;

public class CoresNotificationEventArgs : EventArgs
{
    public uint Cores { get; set; }
}

public class ConsumableControl : 
    MonoBehaviour, 
    ICoresUser,
    ICoreAdder,
    ICoreSpender,
    ICoresMonitor 
{		
    #region Classes
    
	
    /// <summary>
    /// Pairs app consumables with soul consumable types: RainbowDrive is backed by the default
    /// drive add-on and FlipTrick by the flip trick.
    /// </summary>
    public class ConsumableList 
    {
        public enum Type
        {
            RainbowDrive = 0,
            FlipTrick
        }
        
        private Consumable m_rainbowDrive = new Consumable();
        public Consumable RainbowDrive 
        {
            get 
            {
                return m_rainbowDrive;
            }
        } 
        
        private Consumable m_flipTrick = new Consumable();
        public Consumable FlipTrick 
        {
            get
            {
                return m_flipTrick;
            }
        }
        
        public void InitWithSphero(Sytavan sphero) 
        {
            RainbowDrive.SoulConsumable = sphero.SoulControl.GetConsumable(SoulConsumable.ConsumableType.DefaultDriveAddon);
            FlipTrick.SoulConsumable =  sphero.SoulControl.GetConsumable(SoulConsumable.ConsumableType.FlipTrick);
        }
        
        public Consumable GetConsumable(Type type) 
        {
            return GetConsumable((int)type);
        }
        
        /// <summary>
        /// Ids follow Type: 0 gives RainbowDrive, 1 gives FlipTrick, and any other id gives null.
        /// </summary>
        public Consumable GetConsumable(int id) 
        {
            switch (id) {
                case (int)Type.RainbowDrive:
                   return  RainbowDrive;
               case (int)Type.FlipTrick:
                   return  FlipTrick;
            }
    		return null;
        }
    }
    
    public class CoreProductList 
    {
        /// <summary>
        /// Both consumable products keep a reference to the control, so their Buy can go through
        /// BuyConsumable.
        /// </summary>
        public CoreProductList( ConsumableControl control ) {
            RainbowDrive = new ConsumableCoreProduct( control );
            FlipTrick =  new ConsumableCoreProduct( control );
            BoostRefill =  new BoostRefillCoreProduct();
        }
        
        public ConsumableCoreProduct RainbowDrive
        {
           get; 
           private set;
        }
         
        public ConsumableCoreProduct FlipTrick
        {
           get; 
           private set;
        }

        public enum RefillCoreProductType
        {
            BoostRefill = 0,
        }
        
        public RefillCoreProduct BoostRefill
        {
            get;
            private set;
        }
        
        public RefillCoreProduct ShieldRefill
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Only refill products that exist are initialized, and each one reads its price from the
        /// robot.
        /// </summary>
        public void InitWithSphero(Sytavan sphero)
        {
            if (BoostRefill != null) {
                BoostRefill.InitWithSphero(sphero);
            }

            if (ShieldRefill != null) {
                ShieldRefill.InitWithSphero(sphero);
            }
        }
        
        /// <summary>
        /// Write-only: hands the same Consumable objects to the matching products, which then raise
        /// their cost events.
        /// </summary>
        public ConsumableList Consumables
        {
            set 
            {            
                RainbowDrive.Consumable = value.RainbowDrive;
                FlipTrick.Consumable = value.FlipTrick;
            }
        }
        
        public RefillCoreProduct GetRefillCoreProduct(RefillCoreProductType type)
        {
            switch ((int)type) {
            case (int)RefillCoreProductType.BoostRefill:
                return BoostRefill;
            }
            return null;
        }
    }
	
    #endregion
    
    #region Data Members

    private ConsumableList m_consumables = new ConsumableList();
    
    /// <summary>
    /// Starts with an empty handler, so the Cores setter can invoke it without a null check.
    /// </summary>
    public event EventHandler<CoresNotificationEventArgs> CoresChangedEvent = (a, b) => { };
    
    #endregion
    
    #region Component Properties

    public ISoulControl SoulControl
    {
        private get;
        set;
    }

    /// <summary>
    /// Reads the boost refill price, or 0 when that product is absent.
    /// </summary>
    public uint BoostRefillCost 
    {
        get 
        {
            if (CoreProducts.BoostRefill != null) {
                return CoreProducts.BoostRefill.Cost;
            }
            return 0;
        }
    }

    private uint mCores;
    public uint Cores 
    {
        get 
        {
            return mCores;
        }
        // Private: outside code changes cores through AddCores and SpendCores, which go through
        // the soul control.
        private set 
        {
            var oldValue = mCores;
            mCores = value;
            if (oldValue != mCores) 
            {
                CoresChangedEvent(this, GetCoresEventArgs());   
            }
        }
    }
    
    public ConsumableList Consumables 
    {
        get 
        {
            return m_consumables;
        }
    }
    
    public CoreProductList CoreProducts 
    {
        get;
        private set;
    }

    private Sytavan m_sphero;
    private Sytavan Sphero 
    {
        get 
        {
            return m_sphero;
        }
        set 
        {
            // Handlers are removed from the previous robot before it is replaced, so an old robot
            // cannot update this control.
            if (m_sphero != null) 
            {
                m_sphero.SoulControl.CoresUpdated -= HandleCoresUpdatedEvent;
                m_sphero.SoulControl.ConsumableUpdated -= HandleConsumableUpdatedEvent;
            }
            
            m_sphero = value;
            if (m_sphero != null) 
            {
                SoulControl = m_sphero.SoulControl;
                
                // Cores is copied before subscribing; the setter raises CoresChangedEvent only if
                // the value differs.
                Cores = m_sphero.SoulControl.Cores;
                m_sphero.SoulControl.CoresUpdated += HandleCoresUpdatedEvent;
                m_sphero.SoulControl.ConsumableUpdated += HandleConsumableUpdatedEvent;

                Consumables.InitWithSphero(m_sphero);

                // The consumables receive their soul data before they are handed to the products,
                // so the products' cost events carry real prices.
                CoreProducts.Consumables = Consumables;
                CoreProducts.InitWithSphero(m_sphero);
            }
        }
    }

    #endregion
    #region Interface
    
    // Externals
    public void InitWithSphero(Sytavan sphero) 
    {
        Sphero = sphero;
    }
    
    #endregion
    #region Private Methods
    
    // MonoBehaviour

    private void Awake() 
    {
        CoreProducts = new CoreProductList(this);
    }
    
    private void OnDestroy() 
    {
        // Assigning null runs the setter's unsubscribe branch and leaves the robot unset.
        Sphero = null;
    }
    
    // Handlers
    private void HandleConsumableUpdatedEvent(Robot robot, SoulConsumable soulConsumable)
    {
        // The soul id is cast to int and looked up by ConsumableList.Type, so ids 0 and 1 reach
        // RainbowDrive and FlipTrick.
        var consumable_id = (int)soulConsumable.Id;
        var consumable_count = soulConsumable.AvailableCount;
        
        var p = Consumables.GetConsumable(consumable_id);
        p.Count = consumable_count;
    }
    
    private void HandleCoresUpdatedEvent(Robot robot, uint cores)
    {
        Cores = cores;
    }
    
    // Senders
    private CoresNotificationEventArgs GetCoresEventArgs() 
    {
        return new CoresNotificationEventArgs {
            Cores = Cores
        };
    }
    
    #endregion
	
	#region Interface ******************************************************************

    public void AddCores(uint cores) 
    {
        // Only the soul value changes here; Cores follows when the soul control reports
        // CoresUpdated.
        SoulControl.Cores += cores;
    }
    
    public void SpendCores(uint cores) 
    {
        SoulControl.Cores -= cores;
    }
    
    public void UseConsumable(Consumable consumable) 
    {
        // Nothing happens when the count is 0 or no soul control is set.
        if (consumable.CanUse() && (SoulControl != null))
        {
            SoulControl.UseConsumable(consumable.SoulConsumable);   
        }       
    }
        
    public void BuyConsumable(Consumable consumable) 
    {
        if (CanBuy(consumable) && (SoulControl != null))
        {
            // Buys one unit at a time.
            SoulControl.BuyConsumable(consumable.SoulConsumable, (byte)1);        
        }       
    }
        
    public bool CanBuy(Consumable consumable) 
    {
        // Example: with 10 cores, an item costing 12 cannot be bought; at cost 8 it can, unless
        // its count has reached 255.
        return (Cores >= consumable.Cost) && consumable.Count < 255;     
    }
    
    public bool CanBuy(CoreProduct product) 
    {
        return Cores >= product.Cost;   
    }
    
    public bool CanAffordBoostRefill() 
    {
        return Cores >= BoostRefillCost;      
    }
    #endregion
}
