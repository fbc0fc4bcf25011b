/*
 * Enumerations used by publication requests, each mapped to XML text by XmlSerializer under its
 * XmlType namespace. Three distinct namespaces are in use: one for the glyph size, one for the
 * scan settings and one shared with the other API data types. Values travel as member names unless
 * an XmlEnum attribute gives another string, so a C# member and its wire value can differ. A field
 * of any of these types that is never assigned holds its first member, and that member is what
 * gets sent.
 */
namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.PubMgrStub {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/paperware")]
    public enum DataGlyphSize {
        
        regularDataGlyphs,
        
        faxDataGlyphs,
        
        bigFaxDataGlyphs,
    }
    
    /// <summary>
    /// Add is value 0 and the default when a change type is left unset.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum PropertyChangeType {
        
        Add,
        
        AddOrUpdate,
        
        Update,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum PublicationType {
        
        DeviceTemplate,
        
        Paperware,
        
        PaperwareWithCompanionTemplate,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services/repositories/scaninput")]
    public enum AutoExposure {
        
        LEAD_EDGE,
        
        OFF,
    }
    
    /// <summary>
    /// Seven steps run from THREESTEPSABOVE at 0 down to THREESTEPSBELOW at 6, with NOMINAL at 3.
    /// An unset Contrast field therefore sends THREESTEPSABOVE, not NOMINAL. Darkness and Sharpness
    /// repeat this layout as separate types, so values must be cast to move between them.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services/repositories/scaninput")]
    public enum Contrast {
        
        THREESTEPSABOVE,
        
        TWOSTEPSABOVE,
        
        ONESTEPABOVE,
        
        NOMINAL,
        
        ONESTEPSBELOW,
        
        TWOSTEPSBELOW,
        
        THREESTEPSBELOW,
    }
    
    /// <summary>
    /// Same seven-step layout and zero default as Contrast.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services/repositories/scaninput")]
    public enum Darkness {
        
        THREESTEPSABOVE,
        
        TWOSTEPSABOVE,
        
        ONESTEPABOVE,
        
        NOMINAL,
        
        ONESTEPSBELOW,
        
        TWOSTEPSBELOW,
        
        THREESTEPSBELOW,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services/repositories/scaninput")]
    public enum EdgeEraseMetrics {
        
        INCHES,
        
        MILLIMETERS,
    }
    
    /// <summary>
    /// Sizes whose XML names start with a digit and contain dots cannot be C# identifiers. Those
    /// members get an Item prefix, lose their dots and carry the real string in XmlEnum:
    /// Item85X11_SEF is written and read as 8.5X11_SEF. Members such as A4_SEF travel under their
    /// own names. The default is AUTO.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services/repositories/scaninput")]
    public enum MediaSize {
        
        AUTO,
        
        MIXED,
        
        [System.Xml.Serialization.XmlEnumAttribute("5.5X8.5_LEF")]
        Item55X85_LEF,
        
        [System.Xml.Serialization.XmlEnumAttribute("5.5X8.5_SEF")]
        Item55X85_SEF,
        
        [System.Xml.Serialization.XmlEnumAttribute("8.5X11_LEF")]
        Item85X11_LEF,
        
        [System.Xml.Serialization.XmlEnumAttribute("8.5X11_SEF")]
        Item85X11_SEF,
        
        [System.Xml.Serialization.XmlEnumAttribute("8.5X13_SEF")]
        Item85X13_SEF,
        
        [System.Xml.Serialization.XmlEnumAttribute("8.5X14_SEF")]
        Item85X14_SEF,
        
        [System.Xml.Serialization.XmlEnumAttribute("11X17_SEF")]
        Item11X17_SEF,
        
        A5_LEF,
        
        A5_SEF,
        
        A4_LEF,
        
        A4_SEF,
        
        A3_SEF,
        
        B4_SEF,
        
        B5_SEF,
        
        B5_LEF,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services/repositories/scaninput")]
    public enum OriginalType {
        
        PHOTO,
        
        TEXT,
        
        MIXED,
        
        MAGAZINE,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services/repositories/scaninput")]
    public enum OutputColor {
        
        FULLCOLOR,
        
        GRAYSCALE,
        
        BLACKWHITE,
        
        AUTOCOLORDETECT,
    }
    
    /// <summary>
    /// RES_72X72 is value 0, so an unset field sends the lowest listed resolution.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services/repositories/scaninput")]
    public enum Resolution {
        
        RES_72X72,
        
        RES_100X100,
        
        RES_200X100,
        
        RES_200X200,
        
        RES_300X300,
        
        RES_400X400,
        
        RES_600X600,
    }
    
    /// <summary>
    /// Same seven-step layout as Contrast; its default is THREESTEPSABOVE, not NOMINAL.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services/repositories/scaninput")]
    public enum Sharpness {
        
        THREESTEPSABOVE,
        
        TWOSTEPSABOVE,
        
        ONESTEPABOVE,
        
        NOMINAL,
        
        ONESTEPSBELOW,
        
        TWOSTEPSBELOW,
        
        THREESTEPSBELOW,
    }
    
    /// <summary>
    /// ONE_SIDED is the default for an unset field.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services/repositories/scaninput")]
    public enum Sides {
        
        ONE_SIDED,
        
        TWO_SIDED,
        
        SECOND_SIDE_ROTATION,
    }
    
    /// <summary>
    /// OneDay, the shortest period, is value 0 and the default; Never is the last member, at 5.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum ExpirationPeriod {
        
        OneDay,
        
        OneWeek,
        
        OneMonth,
        
        SixMonths,
        
        ThirteenMonths,
        
        Never,
    }
    
    /// <summary>
    /// Same members, order and XML type as the WfMgrStub enum of this name, but a distinct CLR
    /// type. The default is None.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum DocumentNameAppendMode {
        
        None,
        
        Guid,
        
        ScanTime,
    }
}
