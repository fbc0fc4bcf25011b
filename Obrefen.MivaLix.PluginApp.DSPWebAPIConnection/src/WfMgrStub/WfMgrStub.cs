/*
 * Enumerations for workflow definitions, all in one data-type XML namespace and read or written
 * through the member name or an XmlEnum string. Several repeat types from other stub namespaces
 * under the same XML type name. WorkflowType and AccessType match the DSPAdminStub versions member
 * for member, DocumentNameAppendMode matches PubMgrStub's, and ServiceActions has one member fewer
 * than SvcRegStub's. These twins are different CLR types, so values passed from one proxy to
 * another must be converted. The content-type enums turn readable format labels into identifiers
 * by dropping spaces, commas, dots and other punctuation.
 */
namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.WfMgrStub {
    /// <summary>
    /// Same member order as DSPAdminStub.WorkflowType, so a numeric cast between the two lands on
    /// the same name; for example, 3 is OBREFEN_MIVALIX_S2H in both. Reordering either enum breaks
    /// that match, while the XML stays name based.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum WorkflowType {
        
        OBREFEN_MIVALIX_DISTRIBUTION,
        
        OBREFEN_MIVALIX_SEARCH,
        
        OBREFEN_MIVALIX_PROGRAMMATIC,
        
        OBREFEN_MIVALIX_S2H,
    }
    
    /// <summary>
    /// Mirrors DSPAdminStub.AccessType, with Public at 0 and OwnerOnly at 1 in both.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum AccessType {
        
        Public,
        
        OwnerOnly,
    }
    
    /// <summary>
    /// Each member with an XmlEnum is written as that label; for example, MultipageTIFF60 goes out
    /// as Multi-page TIFF 6.0. Reading needs the exact label, and XmlSerializer throws on text it
    /// doesn't know. None and JFIF have no attribute and travel by name. None is value 0, so an
    /// unset field sends None.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum ImageContentType {
        
        None,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF 1.4 Image Only")]
        AdobePDF14ImageOnly,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF 1.4 Image Only, G4, JPEG")]
        AdobePDF14ImageOnlyG4JPEG,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF 1.4 Image Only, G4, JPEG-Flate, MRC")]
        AdobePDF14ImageOnlyG4JPEGFlateMRC,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF 1.4 Image Only, High Compression")]
        AdobePDF14ImageOnlyHighCompression,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF 1.4 Image Only, JBIG2-Arithmetic, JPEG")]
        AdobePDF14ImageOnlyJBIG2ArithmeticJPEG,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF 1.4 Image Only, JBIG2-Arithmetic, JPEG-Flate, MRC")]
        AdobePDF14ImageOnlyJBIG2ArithmeticJPEGFlateMRC,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF 1.4 Image Only, JBIG2-Huffman, JPEG")]
        AdobePDF14ImageOnlyJBIG2HuffmanJPEG,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF 1.4 Image Only, JBIG2-Huffman, JPEG-Flate, MRC")]
        AdobePDF14ImageOnlyJBIG2HuffmanJPEGFlateMRC,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF Preservation Mode")]
        AdobePDFPreservationMode,
        
        [System.Xml.Serialization.XmlEnumAttribute("Format Preservation")]
        FormatPreservation,
        
        JFIF,
        
        [System.Xml.Serialization.XmlEnumAttribute("Multi-page TIFF 6.0")]
        MultipageTIFF60,
        
        [System.Xml.Serialization.XmlEnumAttribute("Multi-page TIFF 6.0 TTN2")]
        MultipageTIFF60TTN2,
        
        [System.Xml.Serialization.XmlEnumAttribute("OCR Input PDF")]
        OCRInputPDF,
        
        [System.Xml.Serialization.XmlEnumAttribute("OCR Input TIFF")]
        OCRInputTIFF,
        
        [System.Xml.Serialization.XmlEnumAttribute("Single page TIFF 6.0")]
        SinglepageTIFF60,
        
        [System.Xml.Serialization.XmlEnumAttribute("Single page TIFF 6.0 TTN2")]
        SinglepageTIFF60TTN2,
        
        [System.Xml.Serialization.XmlEnumAttribute("TIFF Preservation Mode")]
        TIFFPreservationMode,
        
        [System.Xml.Serialization.XmlEnumAttribute("TIFF-FX Profile C")]
        TIFFFXProfileC,
        
        [System.Xml.Serialization.XmlEnumAttribute("TIFF-FX Profile F")]
        TIFFFXProfileF,
        
        [System.Xml.Serialization.XmlEnumAttribute("TIFF-FX Profile S")]
        TIFFFXProfileS,
    }
    
    /// <summary>
    /// A separate list from ImageContentType and TextContentType. Its last label differs from the
    /// TextContentType label for image on text only by the trailing word high, so string matching
    /// must keep the two apart. None is the default.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum ImageOnTextContentType {
        
        None,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF 1.4 Image on Text, G4, JPEG")]
        AdobePDF14ImageonTextG4JPEG,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF 1.4 Image on Text, G4, JPEG-Flate, MRC")]
        AdobePDF14ImageonTextG4JPEGFlateMRC,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF 1.4 Image on Text, Image Preservation")]
        AdobePDF14ImageonTextImagePreservation,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF 1.4 Image on Text, JBIG2-Arithmetic, JPEG")]
        AdobePDF14ImageonTextJBIG2ArithmeticJPEG,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF 1.4 Image on Text, JBIG2-Arithmetic, JPEG-Flate, MRC")]
        AdobePDF14ImageonTextJBIG2ArithmeticJPEGFlateMRC,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF 1.4 Image on Text, JBIG2-Huffman, JPEG")]
        AdobePDF14ImageonTextJBIG2HuffmanJPEG,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF 1.4 Image on Text, JBIG2-Huffman, JPEG-Flate, MRC")]
        AdobePDF14ImageonTextJBIG2HuffmanJPEGFlateMRC,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF with image on text high")]
        AdobePDFwithimageontexthigh,
    }
    
    /// <summary>
    /// ApplicationWithOwnerCredentials is value 0, so an unset field picks owner credentials rather
    /// than the submitter's.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum ImpersonationMode {
        
        ApplicationWithOwnerCredentials,
        
        ApplicationWithSubmitterCredentials,
    }
    
    /// <summary>
    /// Lacks ListDocuments, which SvcRegStub.ServiceActions has under the same XML type name, so a
    /// ListDocuments value cannot be read into this type.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum ServiceActions {
        
        SendDocument,
        
        TransformDocument,
        
        ProduceDocument,
        
        StoreDocument,
    }
    
    /// <summary>
    /// Duplicate of PubMgrStub.DocumentNameAppendMode with identical members and order.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum DocumentNameAppendMode {
        
        None,
        
        Guid,
        
        ScanTime,
    }
    
    /// <summary>
    /// None is listed second, so value 0, and the default of an unset field, is RenditionOf, not
    /// None.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum DocumentRelationshipType {
        
        RenditionOf,
        
        None,
    }
    
    /// <summary>
    /// Labels that start with a digit get an Item prefix, so Item2GType2 stands for 2G Type 2. The
    /// others drop spaces, dots, dashes, commas, slashes and parentheses: HTML40 for HTML 4.0 and
    /// TextCommaDelimited for Text - Comma Delimited. None at 0 is the default.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum TextContentType {
        
        None,
        
        [System.Xml.Serialization.XmlEnumAttribute("2G Type 2")]
        Item2GType2,
        
        [System.Xml.Serialization.XmlEnumAttribute("2G Type 3")]
        Item2GType3,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF")]
        AdobePDF,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF with image on text")]
        AdobePDFwithimageontext,
        
        [System.Xml.Serialization.XmlEnumAttribute("Adobe PDF with image substitutes")]
        AdobePDFwithimagesubstitutes,
        
        [System.Xml.Serialization.XmlEnumAttribute("Excel 97, 2000")]
        Excel972000,
        
        [System.Xml.Serialization.XmlEnumAttribute("General Word Processor")]
        GeneralWordProcessor,
        
        [System.Xml.Serialization.XmlEnumAttribute("HTML 3.2")]
        HTML32,
        
        [System.Xml.Serialization.XmlEnumAttribute("HTML 4.0")]
        HTML40,
        
        [System.Xml.Serialization.XmlEnumAttribute("PowerPoint 97 (RTF)")]
        PowerPoint97RTF,
        
        [System.Xml.Serialization.XmlEnumAttribute("Publisher 98 (RTF)")]
        Publisher98RTF,
        
        [System.Xml.Serialization.XmlEnumAttribute("Rec ASCII (Formatted)")]
        RecASCIIFormatted,
        
        [System.Xml.Serialization.XmlEnumAttribute("Rec ASCII (Standard)")]
        RecASCIIStandard,
        
        [System.Xml.Serialization.XmlEnumAttribute("Rec ASCII (StandardEx)")]
        RecASCIIStandardEx,
        
        [System.Xml.Serialization.XmlEnumAttribute("Rich Text Format")]
        RichTextFormat,
        
        [System.Xml.Serialization.XmlEnumAttribute("RTF Word 2000")]
        RTFWord2000,
        
        [System.Xml.Serialization.XmlEnumAttribute("RTF Word 6.0/95")]
        RTFWord6095,
        
        [System.Xml.Serialization.XmlEnumAttribute("RTF Word 97")]
        RTFWord97,
        
        [System.Xml.Serialization.XmlEnumAttribute("Text - Comma Delimited")]
        TextCommaDelimited,
        
        [System.Xml.Serialization.XmlEnumAttribute("Text - Plain")]
        TextPlain,
        
        [System.Xml.Serialization.XmlEnumAttribute("Text - Smart")]
        TextSmart,
        
        [System.Xml.Serialization.XmlEnumAttribute("Text - Standard")]
        TextStandard,
        
        [System.Xml.Serialization.XmlEnumAttribute("Text - Stripped")]
        TextStripped,
        
        [System.Xml.Serialization.XmlEnumAttribute("Text - Tab Delimited")]
        TextTabDelimited,
        
        [System.Xml.Serialization.XmlEnumAttribute("Word 97, 2000, XP")]
        Word972000XP,
        
        [System.Xml.Serialization.XmlEnumAttribute("WordPad (RTF)")]
        WordPadRTF,
        
        [System.Xml.Serialization.XmlEnumAttribute("WordPerfect 8")]
        WordPerfect8,
    }
    
    /// <summary>
    /// Values run from 0 to 5 with no Flags attribute, so each member is a single choice and cannot
    /// be combined. None is the default.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum ConfirmationMethods {
        
        None,
        
        ScannersEmailConfirmation,
        
        NamedEmailConfirmation,
        
        PrintedConfirmation,
        
        SecurePrintedConfirmation,
        
        OwnerEmailConfirmation,
    }
}
