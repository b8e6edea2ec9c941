/*
 * Base for palette-driven elements. It resolves an ElementPalette for its palette type, from an
 * override ColorScheme if one is set or else from the PaletteManager, and hands it to the
 * subclass's SetElementPalette. Start subscribes to the manager's per-type palette updates and
 * applies the palette once; OnDestroy unsubscribes. Activation is also gated by the
 * ElementActivated flag, exposed as an active condition added in Awake. Subclasses report their
 * shown color through GetCurrentColor.
 */
using System;
using UnityEngine;

public abstract class PaletteElementBase : ConditionalActivation
{
    [SerializeField]
    private PaletteManager.ElementPaletteTypes m_elementPaletteType;

    [SerializeField] 
    private ColorScheme m_overrideColorScheme;

    /// <summary>
    /// Null until first resolved, and stays null if neither source is available.
    /// </summary>
    private PaletteManager.ElementPalette m_elementPalette;
	private ElementActivatedCondition m_elementActivatedCondition;

    private PaletteManager m_paletteManager;

    /// <summary>
    /// Serialized starting value for ElementActivated, which the condition created in Awake
    /// reports.
    /// </summary>
    [SerializeField]
    private bool m_elementActivated = true;

	public ColorScheme OverrideColorScheme
	{
		get { return m_overrideColorScheme; }
		set { m_overrideColorScheme = value; }
	}

	public PaletteManager.ElementPaletteTypes ElementPaletteType
	{
		get { return m_elementPaletteType; }
	}

	protected PaletteManager.ElementPalette ElementPalette
	{
		get
		{
			// The lazy resolve also calls SetElementPalette, so reading this property can repaint
			// a subclass. When there is no source, it retries on every read.
			if (m_elementPalette == null)
			{
				SetElementPaletteType(m_elementPaletteType);
			}
			return m_elementPalette;
		}
	}

    protected PaletteManager PaletteManager
    {
        // Cached after the first lookup that returns a manager.
        get { return m_paletteManager ?? (m_paletteManager = LazySingletonBehaviour<PaletteManager>.Instance); }
    }

    virtual public void Awake()
    {
		m_elementActivatedCondition = new ElementActivatedCondition(this);
		AddActiveCondition(m_elementActivatedCondition);
	}

	virtual public void Start()
	{
        var paletteManager = PaletteManager;

        if (paletteManager != null)
        {
            paletteManager.OnElementPaletteUpdated += OnElementPaletteUpdated;
        }

		UpdateElementPalette();
    }

	public override void OnDestroy()
	{
		m_elementActivatedCondition = null;

        var paletteManager = PaletteManager;

        if (paletteManager != null)
        {
            paletteManager.OnElementPaletteUpdated -= OnElementPaletteUpdated;
        }

        base.OnDestroy();
    }

	abstract protected void SetElementPalette(PaletteManager.ElementPalette elementPalette);

    public void SetElementPaletteType(PaletteManager.ElementPaletteTypes elementPaletteType)
    {
        m_elementPaletteType = elementPaletteType;
        var paletteManager = PaletteManager;
        // The override scheme wins over the manager. With neither, the type is stored but the
        // palette and the subclass are left unchanged.
        if (m_overrideColorScheme != null)
		{
			m_elementPalette = m_overrideColorScheme.GetElementPalette(elementPaletteType);
			SetElementPalette(m_elementPalette);
        }
        else if (paletteManager != null)
        {
            m_elementPalette = PaletteManager.GetElementPalette(elementPaletteType);
            SetElementPalette(m_elementPalette);
        }
    }

    public void UpdateElementPalette()
    {
        SetElementPaletteType(m_elementPaletteType);
    }

    public void OnElementPaletteUpdated(PaletteManager.ElementPaletteTypes type)
    {
        // Updates for other palette types are ignored.
        if ( type == m_elementPaletteType )
        {
            UpdateElementPalette();
        }
    }

    abstract public Color GetCurrentColor();

	public virtual bool ElementActivated
	{
		get { return m_elementActivated; }
		set
		{
			m_elementActivated = value;
			// Needs m_elementActivatedCondition, which exists only from Awake until OnDestroy. The
			// event fires even when the value is unchanged.
			m_elementActivatedCondition.ActiveChanged(m_elementActivated);
		}
	}
    
    private class ElementActivatedCondition : IActivatedCondition
	{
        private readonly PaletteElementBase m_elementBase;

        public ElementActivatedCondition(PaletteElementBase elementBase)
        {
            m_elementBase = elementBase;
        }

        public event EventHandler<ActiveConditionChangedEvent> OnActiveChanged;

		public bool Active()
		{
			return m_elementBase.ElementActivated;
		}

		public string Name
		{
			get { return "ElementActivatedCondition"; }
		}

		public void ActiveChanged( bool elementActivated )
		{
            if(OnActiveChanged != null)
            {
                OnActiveChanged(this, new ActiveConditionChangedEvent(elementActivated));
            }
		}
	}
}
