namespace StructureEnums
{
    /// <summary>
    /// Kind of a catalogue node (Node.NodeTypeID). Files are node type 5, as the search table code tests.
    /// </summary>
    public enum NodeTypes
    {
        Invalid = 0,
        Luminaire = 1,
        Geometry = 2,
        Equipment = 3,
        Module = 4,
        File = 5,
        LED_IE = 6,
        JEA = 7,
        LEDMODULE_IE = 8,
        GeometricCombination = 9,
        LEG = 10,
        GeometryOptional = 11,
        GeometryCombiOptional = 12,
        Accessory = 13,
        AccessoryCombination = 14,
        Modification = 15,
        ModificationCombination = 16,
        Mounting = 17,
        Application = 18,
        Spectrum = 19,
        DesignCategory = 20,
        DatabaseLabel = 21,
        ManufacturerInfo = 22,
        Group = 23,
        MountingOptionals = 24,
        Region = 25,
    }

    /// <summary>
    /// Sub kind of a node (Node.NodeSubTypeID). Equipment is 1 (a modification that refers to a node of
    /// sub type 1 refers to an equipment); file sub types: 18 pictures, 28 additional files, 60 LUMsearch
    /// product pictures, 61 LUMsearch PDFs.
    /// </summary>
    public enum NodeSubTypes
    {
        Invalid = 0,
        Equipment = 1,
        BasicLamp = 2,
        LEOGeometry = 3,
        PhotometricGeometry = 4,
        SourceWithEmittingSurface = 5,
        GAA, GAC0GG, GAC0GP, GACGG, GACGP, GAI, GAPFSE, GAPFSI, GAPMCDDG, GAPTAISPD, GAPTAISPPV, GAPTAPD,
        GAPTAPPV, GAPTFV, GAPTFVA, GATRCIP, GLGA, GLGB, GLGF, GLGH, GLGHo, GLGI, GLGS1, GLGS2, GLGS3, GLGS4,
        GRC0GP, GRCGP, GRCI, GRRI,
    }

    /// <summary>Kind of a parent-child link (NodeList.NodeListNodeSubTypeID).</summary>
    public enum NodeListNodeSubType
    {
        SystemHardware = 0,
        Luminaire = 1,
        Photometry = 2,
    }

    /// <summary>Sub type of a file node.</summary>
    public enum FileSubType
    {
        Image = 18,
        AdditionalFile = 28,
        ProductPicture = 60,
        Pdf = 61,
        Sketch = 62,
    }

    /// <summary>FileContent.FileCategory: 1 pictures (resized as images), 2 photometry files.</summary>
    public enum FileCategory
    {
        Unknown = 0,
        PreviewPicture = 1,
        Photometry = 2,
    }

    /// <summary>Node.Status of a luminaire.</summary>
    public enum ArticleStatus
    {
        CompleteArticle = 0,
        IncompleteArticle = 1,
    }

    public enum SpecialStatus
    {
        None = 0,
        SetDefined = 1,
    }

    /// <summary>Language ids (LCID) of the catalogue texts.</summary>
    public enum Languages
    {
        Neutral = 0,
        DE_de = 1031,
        US_en = 1033,
        UK_en = 2057,
    }

    /// <summary>LanguageDependentInfo.LanguageDependentInfoTypeID: 0 name, 1 number, 2 description (as the accessory code reads them), then the further texts of articles, surfaces and lamps.</summary>
    public enum LanguageDependentInfoTypes
    {
        Name = 0,
        CatalogNumber = 1,
        Description = 2,
        AdvertisementText = 3,
        Socket = 4,
        LampColor = 5,
    }

    /// <summary>Types of the additional PDFs of an article, the number in the file name "LUMsearchPDF&lt;n&gt;".</summary>
    public enum LUMsearchManufFeatureAddtionalPDFTypes
    {
        Undefined = 0,
        DataSheet = 1,
        MountingInstruction = 2,
        Certificate = 3,
        Brochure = 4,
    }
}
