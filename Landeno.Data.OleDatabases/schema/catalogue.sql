-- Catalogue database (.dxb) for tries and tests: the tables and columns the catalogue code queries,
-- in Access (Jet) SQL, run through OleDatabaseCommand by CatalogueDatabaseTemplate.CreateDatabase.
-- Text compares case-insensitively, as in Jet. Statements end with ';'.

CREATE TABLE [_DatabaseStatus] ( [Property] VARCHAR(255), [Value] VARCHAR(255) );

CREATE TABLE [Node] ( [Id] COUNTER, [NodeTypeID] INT, [NodeSubTypeID] INT, [InternalName] VARCHAR(255), [Status] INT, [DialDefined] INT );

CREATE TABLE [NodeList] ( [ParentID] INT, [ChildID] INT, [SortNo] INT );

CREATE TABLE [LanguageDependentInfo] ( [ID] INT, [LanguageID] INT, [LanguageDependentInfoTypeID] INT, [NodeID] INT, [Content] MEMO, [DialDefined] INT );

CREATE TABLE [FileContent] ( [ID] COUNTER, [FileCategory] INT, [ReducedImageFileContent] OLEOBJECT, [Content] OLEOBJECT );

CREATE TABLE [FileName] ( [ID] COUNTER, [Label] VARCHAR(255), [FileContentID] INT, [NodeID] INT, [LanguageID] INT );

CREATE TABLE [Luminaire] ( [NodeID] INT, [Manufacturer] VARCHAR(255), [Ean] VARCHAR(255), [InternalIdentifier] VARCHAR(255), [LumDistType] INT, [ProductTypeID] INT, [ArticleInfoID] INT, [IkRating] VARCHAR(255), [UpdateGUID] VARCHAR(255), [LastModified] DATETIME, [M4DFileID] INT );

CREATE TABLE [Geometry] ( [NodeID] INT, [SizeX] DOUBLE, [SizeY] DOUBLE, [SizeZ] DOUBLE, [Shape2D] INT, [Shape3D] INT, [LumDistType] INT, [LDCRotation] DOUBLE, [LampCanOverridePhotometry] INT, [Emergency] INT, [HeightC0] DOUBLE, [HeightC90] DOUBLE, [HeightC180] DOUBLE, [HeightC270] DOUBLE, [Color] INT, [OverrideModelGeometry] INT, [DisplacementX] DOUBLE, [DisplacementY] DOUBLE, [DisplacementZ] DOUBLE, [TalsalioFileID] INT );

CREATE TABLE [Lamp] ( [NodeID] INT, [LampTypeID] INT, [Flux] DOUBLE, [Power] DOUBLE, [ColorTemperature] VARCHAR(255), [ColorIndex] INT, [IsAbsolutePhotometry] INT, [EanGtin] VARCHAR(255), [CorrectionFactor] DOUBLE, [Length] DOUBLE, [Width] DOUBLE, [Height] DOUBLE, [Shape] INT, [Efficacy] DOUBLE, [ILCOS] VARCHAR(255), [Zvei] VARCHAR(255), [Manufacturer] VARCHAR(255), [EnergyLabel] VARCHAR(255), [SocketType] VARCHAR(255), [BeamAngle] DOUBLE, [UtilityFrequency] DOUBLE, [IntegratedBallast] INT, [RequiredBallast] VARCHAR(255), [LifeTime] DOUBLE, [Voltage] DOUBLE, [IsHidden] INT );

CREATE TABLE [Equipment] ( [NodeID] INT, [NoLamps] INT, [TotalLoad] DOUBLE, [LampCanOverridePhotometry] INT, [Position] INT, [IsDefault] INT, [StandardLampID] INT );

CREATE TABLE [Accessory] ( [NodeID] INT, [AccessoryType] INT, [FluxCorrectionFactor] DOUBLE, [Ean] VARCHAR(255) );

CREATE TABLE [Spectrum] ( [NodeID] INT, [Content] MEMO );

CREATE TABLE [Mounting] ( [NodeID] INT, [MountingType] INT, [RalnerenMountingType] INT, [DefaultDistance] DOUBLE, [MountingHeight] DOUBLE );

CREATE TABLE [MountingType] ( [ID] INT, [DialDefined] INT, [LanguageID] INT, [Label] VARCHAR(255) );

CREATE TABLE [Modification] ( [NodeID] INT, [ReferenceNodeID] INT );

CREATE TABLE [ManufacturerInfo] ( [ID] INT, [LanguageID] INT, [Name] VARCHAR(255), [Mail] VARCHAR(255), [Url] VARCHAR(255), [Adress] VARCHAR(255), [DBVersion] VARCHAR(255), [LogoFileID] INT );

CREATE TABLE [ProductType] ( [ID] INT, [LanguageID] INT, [Label] VARCHAR(255) );

CREATE TABLE [LumDistType] ( [ID] INT, [LanguageID] INT, [Content] VARCHAR(255) );

CREATE TABLE [LS_AttributeGroup] ( [GroupID] INT, [ReplicationID] VARCHAR(255), [InternalName] VARCHAR(255) );

CREATE TABLE [LS_AttributeGroupText] ( [GroupID] INT, [LanguageID] INT, [DisplayName] VARCHAR(255) );

CREATE TABLE [LS_Attribute] ( [AttributeID] COUNTER, [ReplicationID] VARCHAR(255), [GroupID] INT, [ParentID] INT, [AttributeType] INT, [InternalName] VARCHAR(255), [DataMiningKeywords] MEMO );

CREATE TABLE [LS_AttributeText] ( [AttributeID] INT, [LanguageID] INT, [DisplayName] VARCHAR(255) );

CREATE TABLE [LS_AttributeValues] ( [ArticleNodeID] INT, [AttributeID] INT, [SingleValue] VARCHAR(255) );

CREATE TABLE [SearchTable] ( [ArticleNodeId] INT, [LanguageId] INT, [ProductPart] VARCHAR(255), [Category] VARCHAR(255), [Value] MEMO, [NumericValue] DOUBLE, [Id] INT, [ParentId] INT );

CREATE INDEX IDX ON SearchTable (ArticleNodeId);

CREATE TABLE [LampSearchTable] ( [ArticleNodeId] INT, [LanguageId] INT, [ProductPart] VARCHAR(255), [Category] VARCHAR(255), [Value] MEMO, [NumericValue] DOUBLE, [Id] INT, [ParentId] INT );

CREATE INDEX IDX ON LampSearchTable (ArticleNodeId);
