using System;

/// <summary>
/// Debug log manager - this is a lazy singleton class
/// allows programmer to change the Log level and the category mask of logged
/// messages. This debug log class exposes 'Category' names to associate with
/// the mask functionality.
/// </summary>
public class DebugLogManager : LazySingleton<DebugLogManager>
{
    public enum LogLevel
    {
        Verbose = -1,
        Info,
        LOG = Info,
        Warning,
        Error
    }

    [Flags]
    public enum Category : uint
    {
        /// <summary>
        /// None occupies bit 0 rather than zero, so Default messages pass only while bit 0 is in
        /// the mask.
        /// </summary>
        None            = 1 << 0,
        Sphero          = 1 << 1,
        Achievement     = 1 << 2,
        Analytics       = 1 << 3,
        Application     = 1 << 4,
        CONNECTIVITY    = 1 << 5,
        INTERNAL        = 1 << 6,
        Input           = 1 << 7,
        UI              = 1 << 8,
        UIControl       = 1 << 9,
        Missions        = 1 << 10,
        Tutorials       = 1 << 11,
        Generic         = 1 << 12,
        GenericDebugInfo = 1 << 13,
        AndroidTest     = 1 << 14,
        Ui              = UI,
        Tutorial        = Tutorials,
        TUTORIAL        = Tutorials,

        /// <summary>
        /// Count of named single-bit categories. Init takes the names for bit indices 0 to 14 from
        /// the enum.
        /// </summary>
        BuiltInMaskCount    = 15,

        // typical defaults
        Default     = None,
        DefaultMask = Default,
        All         = 0xFFFFFFFF,
    };

    /// <summary>
    /// Parts of the app a message can be about, as category bits.
    /// </summary>
    public static class Features
    {
        public const uint Startup = (uint)Category.Application;
    }

    public delegate void LogListener(string log, LogLevel level, uint category);

    /// <summary>
    /// Generic event that is notified of all log strings
    /// </summary>
    public LogListener OnLog;

    private LogLevel m_minLogLevel = LogLevel.Info;
    private uint m_logCategories = (uint)Category.DefaultMask;

    // custom friendly names for various log categories
    private string[] m_categoryMaskNames;

    protected override void Init()
    {
        // self register as a handler so its easier to override down the line
        OnLog += this.ConsoleLog;

        // One friendly name per bit index. Bits above the built-in ones read "N/A" until
        // SetCategoryMaskName fills them.
        m_categoryMaskNames = new string[32];
        int i = 0;
        for (; i < (int)Category.BuiltInMaskCount; ++i)
            m_categoryMaskNames[i] = ((Category)(1 << i)).ToString();
        for (; i < 32; ++i)
            m_categoryMaskNames[i] = "N/A";
    }

    protected override void Cleanup()
    {
        OnLog -= this.ConsoleLog;
    }

    public void SetLogCategoryMask(uint categories)
    {
        m_logCategories = categories;
    }

    public bool AreCategoriesEnabled(uint categories)
    {
        // True only when every requested bit is enabled, unlike Log, which needs just one
        // overlapping bit.
        return ((categories & m_logCategories) == categories);
    }

    public uint GetCategoryMask()
    {
        return m_logCategories;
    }

    public void SetMinLogLevel(LogLevel level)
    {
        m_minLogLevel = level;
    }

    public LogLevel GetMinLogLevel()
    {
        return m_minLogLevel;
    }

    public void SetCategoryMaskName(uint category, string name)
    {
        // Only single-bit values are accepted. Any other value is ignored without error.
        if (IsPowerOfTwo(category))
        {
            uint mask = 1;
            for (int i = 0; i < 32; ++i)
            {
                if ((mask & category) != 0)
                {
                    m_categoryMaskNames[i] = name;
                    break;
                }
                mask <<= 1;
            }
        }        
    }

    /// <summary>
    /// Resolves to the lowest set bit, e.g. 0x6 gives the name at index 1. Zero returns "N/A".
    /// </summary>
    public string GetCategoryMaskName(uint category)
    {
        uint mask = 1;
        for (int i = 0; i < 32; ++i)
        {
            if ((mask & category) != 0)
            {
                return m_categoryMaskNames[i];
            }
            mask <<= 1;
        }
        return "N/A";
    }

    private bool IsPowerOfTwo(uint value)
    {
        // ~value + 1 is the two's-complement negation, so the AND isolates the lowest set bit. It
        // equals value only when a single bit is set, e.g. 12 gives 4.
        return value != 0 && ((value & (~value + 1)) == value);
    }

    public static void Log(string message, LogLevel level = LogLevel.Info, uint category = (uint)Category.Default)
    {
        // Reading Instance creates the singleton on first use.
        var obj = DebugLogManager.Instance;
        // A message is dropped below the minimum level or when no category bit overlaps the mask,
        // so category 0 is never logged.
        if (obj.OnLog != null && level >= obj.m_minLogLevel && (category & obj.m_logCategories) != 0)
        {
            obj.OnLog(message, level, category);
        }
    }

    public static void LogInfo(string message, Category category = Category.Default)
    {
        LogInfo(message, (uint)category);
    }

    public static void LogInfo(string message, uint category)
    {
        Log(message, LogLevel.Info, category);
    }

    public static void LogWarning(string message, Category category = Category.Default)
    {
        LogWarning(message, (uint)category);
    }
    public static void LogWarning(string message, uint category)
    {
        Log(message, LogLevel.Warning, category);
    }
    public static void LogError(string message, Category category = Category.Default)
    {
        LogError(message, (uint)category);
    }

    public static void LogError(string message, uint category)
    {
        Log(message, LogLevel.Error, category);
    }

    private void ConsoleLog(string log, LogLevel level, uint category)
    {
        switch (level)
        {
            case LogLevel.Verbose:
            case LogLevel.Info:
                UnityEngine.Debug.Log(log);
                break;
            case LogLevel.Warning:
                UnityEngine.Debug.LogWarning(log);
                break;
            case LogLevel.Error:
                UnityEngine.Debug.LogError(log);
                break;
        }
    }
}
