-- Catalogue database (.dxb) for tries and tests: the tables and columns the catalogue code queries,
-- in Access (Jet) SQL, run through OleDatabaseCommand by CatalogueDatabaseTemplate.CreateDatabase.
-- Text compares case-insensitively, as in Jet. Statements end with ';'.

CREATE TABLE [_DatabaseStatus] ( [Property] VARCHAR(255), [Value] VARCHAR(255) );

CREATE TABLE [Node] ( [Id] COUNTER );

CREATE TABLE [LanguageDependentInfo] ( [ID] INT, [LanguageID] INT, [LanguageDependentInfoTypeID] INT );

CREATE TABLE [FileContent] ( [ID] COUNTER, [FileCategory] INT, [ReducedImageFileContent] OLEOBJECT );

CREATE TABLE [FileName] ( [ID] COUNTER, [Label] VARCHAR(255), [FileContentID] INT );

CREATE TABLE [ProductType] ( [ID] INT, [LanguageID] INT, [Label] VARCHAR(255) );

CREATE TABLE [LumDistType] ( [ID] INT, [LanguageID] INT, [Content] VARCHAR(255) );

CREATE TABLE [LS_Attribute] ( [AttributeID] COUNTER, [ReplicationID] VARCHAR(255) );

CREATE TABLE [LS_AttributeText] ( [AttributeID] INT, [LanguageID] INT, [DisplayName] VARCHAR(255) );

CREATE TABLE [LS_AttributeValues] ( [ArticleNodeID] INT, [AttributeID] INT, [SingleValue] VARCHAR(255) );

CREATE TABLE [SearchTable] ( [ArticleNodeId] INT, [LanguageId] INT, [ProductPart] VARCHAR(255), [Category] VARCHAR(255), [Value] MEMO, [NumericValue] DOUBLE, [Id] INT, [ParentId] INT );

CREATE INDEX IDX ON SearchTable (ArticleNodeId);

CREATE TABLE [LampSearchTable] ( [ArticleNodeId] INT, [LanguageId] INT, [ProductPart] VARCHAR(255), [Category] VARCHAR(255), [Value] MEMO, [NumericValue] DOUBLE, [Id] INT, [ParentId] INT );

CREATE INDEX IDX ON LampSearchTable (ArticleNodeId);
