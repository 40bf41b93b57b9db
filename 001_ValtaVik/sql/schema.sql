-- Schema of the database that the library's queries use (T-SQL for SQL Server).
-- Tables, columns, keys, IDENTITY columns and defaults are taken from the library's own queries
-- (001_ValtaVik/src); the two procedures from their callers (Core.Translate and
-- Catalogue...CreateRecordMenuAssociation). seed.sql holds the smallest data the example needs.
-- The search tables carry one column per member of Catalogue.SearchFieldColumn.
SET ANSI_NULLS ON
GO
SET QUOTED_IDENTIFIER ON
GO
-- Sites, aliases, languages, applications
CREATE TABLE [dbo].[SkLanguages] (
    [id] int IDENTITY(1,1) NOT NULL,
    [name] nvarchar(100) NOT NULL,
    [code] nvarchar(10) NOT NULL,
    [active] bit NOT NULL DEFAULT ((1)),
    [priority] int NOT NULL DEFAULT ((0)),
    CONSTRAINT [PK_SkLanguages] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkSites] (
    [id] int IDENTITY(1,1) NOT NULL,
    [code] nvarchar(50) NOT NULL,
    [name] nvarchar(255) NOT NULL,
    [languageId] int NOT NULL,
    [visible] bit NOT NULL DEFAULT ((1)),
    [order] int NOT NULL DEFAULT ((0)),
    [includeInSiteMapIndex] bit NOT NULL DEFAULT ((1)),
    CONSTRAINT [PK_SkSites] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkSiteAliases] (
    [id] int IDENTITY(1,1) NOT NULL,
    [siteId] int NOT NULL,
    [aliasUrl] nvarchar(255) NOT NULL,
    [active] bit NOT NULL DEFAULT ((1)),
    [primary] bit NOT NULL DEFAULT ((0)),
    [frontendAliasId] int NULL,
    [backendAliasId] int NULL,
    [clusterAliasId1] int NULL,
    [clusterAliasId2] int NULL,
    CONSTRAINT [PK_SkSiteAliases] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkSiteGlobals] (
    [id] int IDENTITY(1,1) NOT NULL,
    [siteId] int NOT NULL,
    [code] nvarchar(100) NOT NULL,
    [source] nvarchar(max) NULL,
    CONSTRAINT [PK_SkSiteGlobals] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkApplications] (
    [id] int IDENTITY(1,1) NOT NULL,
    [url] nvarchar(255) NOT NULL,
    [lastActivity] datetime NULL DEFAULT (getdate()),
    [dateCreated] datetime NOT NULL DEFAULT (getdate()),
    CONSTRAINT [PK_SkApplications] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkSiteAliasApplications] (
    [id] int IDENTITY(1,1) NOT NULL,
    [siteId] int NOT NULL,
    [aliasId] int NOT NULL,
    [applicationId] int NOT NULL,
    CONSTRAINT [PK_SkSiteAliasApplications] PRIMARY KEY CLUSTERED ([id])
)
GO
-- Users, uniforms, translations, registry, cache, warnings
CREATE TABLE [dbo].[SkUsers] (
    [id] int IDENTITY(1,1) NOT NULL,
    [username] nvarchar(100) NOT NULL,
    [name] nvarchar(255) NULL,
    [active] bit NOT NULL DEFAULT ((1)),
    CONSTRAINT [PK_SkUsers] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkUniforms] (
    [id] int IDENTITY(1,1) NOT NULL,
    [keyword] nvarchar(100) NOT NULL,
    [name] nvarchar(255) NULL,
    [active] bit NOT NULL DEFAULT ((1)),
    CONSTRAINT [PK_SkUniforms] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkTranslationEntries] (
    [id] int IDENTITY(1,1) NOT NULL,
    [keyword] nvarchar(255) NOT NULL,
    [parentId] int NULL,
    [typeId] int NOT NULL DEFAULT ((10)),
    [path] nvarchar(450) NULL,
    [active] bit NOT NULL DEFAULT ((1)),
    CONSTRAINT [PK_SkTranslationEntries] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkTranslations] (
    [id] int IDENTITY(1,1) NOT NULL,
    [entryId] int NULL,
    [path] nvarchar(450) NOT NULL,
    [translation] nvarchar(max) NOT NULL,
    [languageId] int NOT NULL,
    CONSTRAINT [PK_SkTranslations] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkRegistry] (
    [id] int IDENTITY(1,1) NOT NULL,
    [parentId] int NULL,
    [userId] int NULL,
    [key] nvarchar(100) NOT NULL,
    [path] nvarchar(450) NOT NULL,
    [int] int NULL,
    [string] nvarchar(max) NULL,
    [bool] bit NULL,
    [decimal] decimal(18,4) NULL,
    [datetime] datetime NULL,
    [object] nvarchar(max) NULL,
    [dateUpdated] datetime NULL DEFAULT (getdate()),
    CONSTRAINT [PK_SkRegistry] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCacheCategories] (
    [id] int IDENTITY(1,1) NOT NULL,
    [category] nvarchar(255) NOT NULL,
    [dateDeleted] datetime NULL,
    CONSTRAINT [PK_SkCacheCategories] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCache] (
    [id] int IDENTITY(1,1) NOT NULL,
    [filename] nvarchar(450) NOT NULL,
    [siteId] int NULL,
    [content] nvarchar(max) NULL,
    [size] int NULL,
    [dateUpdated] datetime NULL,
    CONSTRAINT [PK_SkCache] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkWarnings] (
    [id] int IDENTITY(1,1) NOT NULL,
    [module] nvarchar(100) NOT NULL,
    [code] nvarchar(100) NOT NULL,
    [objectString] nvarchar(450) NULL,
    [parameter1] nvarchar(450) NULL,
    [parameter2] nvarchar(450) NULL,
    [url] nvarchar(2000) NULL,
    [count] int NOT NULL DEFAULT ((1)),
    [dateCreated] datetime NOT NULL DEFAULT (getdate()),
    [dateLast] datetime NOT NULL DEFAULT (getdate()),
    CONSTRAINT [PK_SkWarnings] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkTemporary] (
    [id] int IDENTITY(1,1) NOT NULL,
    [objectId] int NULL,
    [data1] nvarchar(max) NULL,
    [data2] nvarchar(max) NULL,
    [dateCreated] datetime NOT NULL DEFAULT (getdate()),
    CONSTRAINT [PK_SkTemporary] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkJobs] (
    [id] int IDENTITY(1,1) NOT NULL,
    [name] nvarchar(255) NULL,
    [dateStarted] datetime NULL,
    [dateFinished] datetime NULL,
    CONSTRAINT [PK_SkJobs] PRIMARY KEY CLUSTERED ([id])
)
GO
-- Menu, contents, files, news
CREATE TABLE [dbo].[SkMenu] (
    [id] int IDENTITY(1,1) NOT NULL,
    [siteId] int NOT NULL,
    [parentId] int NULL,
    [menuTitle] nvarchar(255) NOT NULL,
    [contentTitle] nvarchar(255) NULL,
    [keyword] nvarchar(255) NULL,
    [target] nvarchar(50) NULL,
    [contentId] int NULL,
    [uniformId] int NULL,
    [dateCreated] datetime NOT NULL DEFAULT (getdate()),
    [datePublished] datetime NULL,
    [publishedAuthorId] int NULL,
    [sortOrder] decimal(18,4) NOT NULL DEFAULT ((0)),
    [visible] bit NOT NULL DEFAULT ((1)),
    [hasChildren] bit NOT NULL DEFAULT ((0)),
    [hasVisibleChildren] bit NOT NULL DEFAULT ((0)),
    [hasPublishedChildren] bit NOT NULL DEFAULT ((0)),
    [firstPage] bit NOT NULL DEFAULT ((0)),
    [active] bit NOT NULL DEFAULT ((1)),
    [disableCache] bit NOT NULL DEFAULT ((0)),
    [sticky] bit NOT NULL DEFAULT ((0)),
    [showInIndex] bit NULL DEFAULT ((1)),
    CONSTRAINT [PK_SkMenu] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkMenuAliases] (
    [id] int IDENTITY(1,1) NOT NULL,
    [menuId] int NOT NULL,
    [siteId] int NOT NULL,
    [alias] nvarchar(255) NOT NULL,
    [isRoot] bit NOT NULL DEFAULT ((0)),
    [primary] bit NOT NULL DEFAULT ((0)),
    CONSTRAINT [PK_SkMenuAliases] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkContents] (
    [id] int IDENTITY(1,1) NOT NULL,
    [menuId] int NULL,
    [uniformId] int NULL,
    [source] nvarchar(max) NULL,
    [settings] nvarchar(max) NULL,
    [authorId] int NULL,
    [notes] nvarchar(max) NULL,
    [dateCreated] datetime NOT NULL DEFAULT (getdate()),
    CONSTRAINT [PK_SkContents] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkContentProjections] (
    [id] int IDENTITY(1,1) NOT NULL,
    [contentId] int NOT NULL,
    [path] nvarchar(450) NOT NULL,
    [valueString] nvarchar(450) NULL,
    [valueInteger] int NULL,
    [valueDecimal] decimal(18,4) NULL,
    [valueDateTime] datetime NULL,
    [valueBoolean] bit NULL,
    CONSTRAINT [PK_SkContentProjections] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkFiles] (
    [id] int IDENTITY(1,1) NOT NULL,
    [libraryId] int NOT NULL,
    [parentId] int NULL,
    [file] nvarchar(255) NOT NULL,
    [path] nvarchar(900) NOT NULL,
    [fullName] nvarchar(900) NOT NULL,
    [isFolder] bit NOT NULL DEFAULT ((0)),
    [authorId] int NULL,
    [size] int NULL,
    [dateUploaded] datetime NULL DEFAULT (getdate()),
    [dateModified] datetime NULL,
    CONSTRAINT [PK_SkFiles] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkNewsCategorySites] (
    [id] int IDENTITY(1,1) NOT NULL,
    [siteId] int NOT NULL,
    [name] nvarchar(255) NULL,
    CONSTRAINT [PK_SkNewsCategorySites] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkNews] (
    [id] int IDENTITY(1,1) NOT NULL,
    [categoryId] int NOT NULL,
    [title] nvarchar(255) NOT NULL,
    [date] datetime NOT NULL DEFAULT (getdate()),
    [contentId] int NULL,
    [datePublished] datetime NULL,
    [publishedAuthorId] int NULL,
    [active] bit NOT NULL DEFAULT ((1)),
    CONSTRAINT [PK_SkNews] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkNewsContents] (
    [id] int IDENTITY(1,1) NOT NULL,
    [newsId] int NOT NULL,
    [source] nvarchar(max) NULL,
    [authorId] int NULL,
    [date] datetime NOT NULL DEFAULT (getdate()),
    CONSTRAINT [PK_SkNewsContents] PRIMARY KEY CLUSTERED ([id])
)
GO
-- Catalogue
CREATE TABLE [dbo].[SkCatalogueTypes] (
    [id] int IDENTITY(1,1) NOT NULL,
    [name] nvarchar(255) NOT NULL,
    [code] nvarchar(100) NOT NULL,
    [module] nvarchar(100) NULL,
    [uniformId] int NULL,
    [langUniformId] int NULL,
    [useRecordCode] bit NOT NULL DEFAULT ((0)),
    [dataLanguageConfiguration] int NOT NULL DEFAULT ((1)),
    [defaultVisibility] bit NOT NULL DEFAULT ((1)),
    [defaultOrderRank] int NOT NULL DEFAULT ((0)),
    [active] bit NOT NULL DEFAULT ((1)),
    CONSTRAINT [PK_SkCatalogueTypes] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCatalogueRecords] (
    [id] int IDENTITY(1,1) NOT NULL,
    [typeId] int NOT NULL,
    [code] nvarchar(255) NULL,
    [name] nvarchar(255) NULL,
    [dateCreated] datetime NOT NULL DEFAULT (getdate()),
    [dateUpdated] datetime NULL,
    [datePublished] datetime NULL,
    [publishedAuthorId] int NULL,
    [contentId] int NULL,
    [source] nvarchar(max) NULL,
    [searchText] nvarchar(max) NULL,
    [orderRank] int NOT NULL DEFAULT ((0)),
    [visible] bit NOT NULL DEFAULT ((1)),
    [isProjected] bit NOT NULL DEFAULT ((0)),
    [active] bit NOT NULL DEFAULT ((1)),
    CONSTRAINT [PK_SkCatalogueRecords] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCatalogueRecordLanguages] (
    [id] int IDENTITY(1,1) NOT NULL,
    [recordId] int NOT NULL,
    [languageId] int NOT NULL,
    [name] nvarchar(255) NULL,
    [contentId] int NULL,
    [source] nvarchar(max) NULL,
    [searchText] nvarchar(max) NULL,
    [datePublished] datetime NULL,
    [publishedAuthorId] int NULL,
    [isProjected] bit NOT NULL DEFAULT ((0)),
    CONSTRAINT [PK_SkCatalogueRecordLanguages] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCatalogueRecordContents] (
    [id] int IDENTITY(1,1) NOT NULL,
    [recordId] int NOT NULL,
    [languageId] int NULL,
    [source] nvarchar(max) NULL,
    [searchText] nvarchar(max) NULL,
    [authorId] int NULL,
    [date] datetime NOT NULL DEFAULT (getdate()),
    [notes] nvarchar(1024) NULL,
    CONSTRAINT [PK_SkCatalogueRecordContents] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCatalogueMenu] (
    [id] int IDENTITY(1,1) NOT NULL,
    [typeId] int NOT NULL,
    [parentId] int NULL,
    [name] nvarchar(255) NOT NULL,
    [sortOrder] decimal(18,4) NOT NULL DEFAULT ((0)),
    [active] bit NOT NULL DEFAULT ((1)),
    CONSTRAINT [PK_SkCatalogueMenu] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCatalogueMenuAssociations] (
    [id] int IDENTITY(1,1) NOT NULL,
    [recordId] int NOT NULL,
    [menuId] int NOT NULL,
    [sortOrder] decimal(18,4) NOT NULL DEFAULT ((9999)),
    [isInherited] bit NOT NULL DEFAULT ((0)),
    [inheritedAssociationId] int NULL,
    CONSTRAINT [PK_SkCatalogueMenuAssociations] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCatalogueFieldData] (
    [id] int IDENTITY(1,1) NOT NULL,
    [typeId] int NOT NULL,
    [code] nvarchar(100) NOT NULL,
    [type] nvarchar(50) NULL,
    [searchColumn] nvarchar(50) NULL,
    [xmlPath] nvarchar(450) NULL,
    [isLanguageSpecific] bit NOT NULL DEFAULT ((0)),
    CONSTRAINT [PK_SkCatalogueFieldData] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCatalogueRecordSearchData] (
    [id] int IDENTITY(1,1) NOT NULL,
    [recordId] int NOT NULL,
    [hash] nvarchar(100) NULL,
    [strLong1] nvarchar(max) NULL,
    [strLong2] nvarchar(max) NULL,
    [strLong3] nvarchar(max) NULL,
    [strLong4] nvarchar(max) NULL,
    [strLong5] nvarchar(max) NULL,
    [strShort1] nvarchar(450) NULL,
    [strShort2] nvarchar(450) NULL,
    [strShort3] nvarchar(450) NULL,
    [strShort4] nvarchar(450) NULL,
    [strShort5] nvarchar(450) NULL,
    [strShort6] nvarchar(450) NULL,
    [strShort7] nvarchar(450) NULL,
    [strShort8] nvarchar(450) NULL,
    [strShort9] nvarchar(450) NULL,
    [strShort10] nvarchar(450) NULL,
    [strShort11] nvarchar(450) NULL,
    [strShort12] nvarchar(450) NULL,
    [strShort13] nvarchar(450) NULL,
    [strShort14] nvarchar(450) NULL,
    [strShort15] nvarchar(450) NULL,
    [strShort16] nvarchar(450) NULL,
    [strShort17] nvarchar(450) NULL,
    [strShort18] nvarchar(450) NULL,
    [strShort19] nvarchar(450) NULL,
    [strShort20] nvarchar(450) NULL,
    [int1] int NULL,
    [int2] int NULL,
    [int3] int NULL,
    [int4] int NULL,
    [int5] int NULL,
    [int6] int NULL,
    [int7] int NULL,
    [int8] int NULL,
    [int9] int NULL,
    [int10] int NULL,
    [int11] int NULL,
    [int12] int NULL,
    [int13] int NULL,
    [int14] int NULL,
    [int15] int NULL,
    [int16] int NULL,
    [int17] int NULL,
    [int18] int NULL,
    [int19] int NULL,
    [int20] int NULL,
    [int21] int NULL,
    [int22] int NULL,
    [int23] int NULL,
    [int24] int NULL,
    [int25] int NULL,
    [int26] int NULL,
    [int27] int NULL,
    [int28] int NULL,
    [int29] int NULL,
    [int30] int NULL,
    [int31] int NULL,
    [int32] int NULL,
    [int33] int NULL,
    [int34] int NULL,
    [int35] int NULL,
    [int36] int NULL,
    [int37] int NULL,
    [int38] int NULL,
    [int39] int NULL,
    [int40] int NULL,
    [int41] int NULL,
    [int42] int NULL,
    [int43] int NULL,
    [int44] int NULL,
    [int45] int NULL,
    [int46] int NULL,
    [int47] int NULL,
    [int48] int NULL,
    [int49] int NULL,
    [int50] int NULL,
    [bit1] bit NULL,
    [bit2] bit NULL,
    [bit3] bit NULL,
    [bit4] bit NULL,
    [bit5] bit NULL,
    [bit6] bit NULL,
    [bit7] bit NULL,
    [bit8] bit NULL,
    [bit9] bit NULL,
    [bit10] bit NULL,
    [bit11] bit NULL,
    [bit12] bit NULL,
    [bit13] bit NULL,
    [bit14] bit NULL,
    [bit15] bit NULL,
    [bit16] bit NULL,
    [bit17] bit NULL,
    [bit18] bit NULL,
    [bit19] bit NULL,
    [bit20] bit NULL,
    [bit21] bit NULL,
    [bit22] bit NULL,
    [bit23] bit NULL,
    [bit24] bit NULL,
    [bit25] bit NULL,
    [bit26] bit NULL,
    [bit27] bit NULL,
    [bit28] bit NULL,
    [bit29] bit NULL,
    [bit30] bit NULL,
    [bit31] bit NULL,
    [bit32] bit NULL,
    [bit33] bit NULL,
    [bit34] bit NULL,
    [bit35] bit NULL,
    [bit36] bit NULL,
    [bit37] bit NULL,
    [bit38] bit NULL,
    [bit39] bit NULL,
    [bit40] bit NULL,
    [bit41] bit NULL,
    [bit42] bit NULL,
    [bit43] bit NULL,
    [bit44] bit NULL,
    [bit45] bit NULL,
    [bit46] bit NULL,
    [bit47] bit NULL,
    [bit48] bit NULL,
    [bit49] bit NULL,
    [bit50] bit NULL,
    [dec1] decimal(18,4) NULL,
    [dec2] decimal(18,4) NULL,
    [dec3] decimal(18,4) NULL,
    [dec4] decimal(18,4) NULL,
    [dec5] decimal(18,4) NULL,
    [dec6] decimal(18,4) NULL,
    [dec7] decimal(18,4) NULL,
    [dec8] decimal(18,4) NULL,
    [dec9] decimal(18,4) NULL,
    [dec10] decimal(18,4) NULL,
    [dec11] decimal(18,4) NULL,
    [dec12] decimal(18,4) NULL,
    [dec13] decimal(18,4) NULL,
    [dec14] decimal(18,4) NULL,
    [dec15] decimal(18,4) NULL,
    [dec16] decimal(18,4) NULL,
    [dec17] decimal(18,4) NULL,
    [dec18] decimal(18,4) NULL,
    [dec19] decimal(18,4) NULL,
    [dec20] decimal(18,4) NULL,
    [dec21] decimal(18,4) NULL,
    [dec22] decimal(18,4) NULL,
    [dec23] decimal(18,4) NULL,
    [dec24] decimal(18,4) NULL,
    [dec25] decimal(18,4) NULL,
    [dec26] decimal(18,4) NULL,
    [dec27] decimal(18,4) NULL,
    [dec28] decimal(18,4) NULL,
    [dec29] decimal(18,4) NULL,
    [dec30] decimal(18,4) NULL,
    [dec31] decimal(18,4) NULL,
    [dec32] decimal(18,4) NULL,
    [dec33] decimal(18,4) NULL,
    [dec34] decimal(18,4) NULL,
    [dec35] decimal(18,4) NULL,
    [dec36] decimal(18,4) NULL,
    [dec37] decimal(18,4) NULL,
    [dec38] decimal(18,4) NULL,
    [dec39] decimal(18,4) NULL,
    [dec40] decimal(18,4) NULL,
    [dec41] decimal(18,4) NULL,
    [dec42] decimal(18,4) NULL,
    [dec43] decimal(18,4) NULL,
    [dec44] decimal(18,4) NULL,
    [dec45] decimal(18,4) NULL,
    [dec46] decimal(18,4) NULL,
    [dec47] decimal(18,4) NULL,
    [dec48] decimal(18,4) NULL,
    [dec49] decimal(18,4) NULL,
    [dec50] decimal(18,4) NULL,
    [dt1] datetime NULL,
    [dt2] datetime NULL,
    [dt3] datetime NULL,
    [dt4] datetime NULL,
    [dt5] datetime NULL,
    [dt6] datetime NULL,
    [dt7] datetime NULL,
    [dt8] datetime NULL,
    [dt9] datetime NULL,
    [dt10] datetime NULL,
    [dt11] datetime NULL,
    [dt12] datetime NULL,
    [dt13] datetime NULL,
    [dt14] datetime NULL,
    [dt15] datetime NULL,
    [dt16] datetime NULL,
    [dt17] datetime NULL,
    [dt18] datetime NULL,
    [dt19] datetime NULL,
    [dt20] datetime NULL,
    [guid1] uniqueidentifier NULL,
    [guid2] uniqueidentifier NULL,
    [guid3] uniqueidentifier NULL,
    [guid4] uniqueidentifier NULL,
    [guid5] uniqueidentifier NULL,
    CONSTRAINT [PK_SkCatalogueRecordSearchData] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCatalogueRecordLanguageSearchData] (
    [id] int IDENTITY(1,1) NOT NULL,
    [recordId] int NOT NULL,
    [languageId] int NOT NULL,
    [hash] nvarchar(100) NULL,
    [strLong1] nvarchar(max) NULL,
    [strLong2] nvarchar(max) NULL,
    [strLong3] nvarchar(max) NULL,
    [strLong4] nvarchar(max) NULL,
    [strLong5] nvarchar(max) NULL,
    [strShort1] nvarchar(450) NULL,
    [strShort2] nvarchar(450) NULL,
    [strShort3] nvarchar(450) NULL,
    [strShort4] nvarchar(450) NULL,
    [strShort5] nvarchar(450) NULL,
    [strShort6] nvarchar(450) NULL,
    [strShort7] nvarchar(450) NULL,
    [strShort8] nvarchar(450) NULL,
    [strShort9] nvarchar(450) NULL,
    [strShort10] nvarchar(450) NULL,
    [strShort11] nvarchar(450) NULL,
    [strShort12] nvarchar(450) NULL,
    [strShort13] nvarchar(450) NULL,
    [strShort14] nvarchar(450) NULL,
    [strShort15] nvarchar(450) NULL,
    [strShort16] nvarchar(450) NULL,
    [strShort17] nvarchar(450) NULL,
    [strShort18] nvarchar(450) NULL,
    [strShort19] nvarchar(450) NULL,
    [strShort20] nvarchar(450) NULL,
    [int1] int NULL,
    [int2] int NULL,
    [int3] int NULL,
    [int4] int NULL,
    [int5] int NULL,
    [int6] int NULL,
    [int7] int NULL,
    [int8] int NULL,
    [int9] int NULL,
    [int10] int NULL,
    [int11] int NULL,
    [int12] int NULL,
    [int13] int NULL,
    [int14] int NULL,
    [int15] int NULL,
    [int16] int NULL,
    [int17] int NULL,
    [int18] int NULL,
    [int19] int NULL,
    [int20] int NULL,
    [int21] int NULL,
    [int22] int NULL,
    [int23] int NULL,
    [int24] int NULL,
    [int25] int NULL,
    [int26] int NULL,
    [int27] int NULL,
    [int28] int NULL,
    [int29] int NULL,
    [int30] int NULL,
    [int31] int NULL,
    [int32] int NULL,
    [int33] int NULL,
    [int34] int NULL,
    [int35] int NULL,
    [int36] int NULL,
    [int37] int NULL,
    [int38] int NULL,
    [int39] int NULL,
    [int40] int NULL,
    [int41] int NULL,
    [int42] int NULL,
    [int43] int NULL,
    [int44] int NULL,
    [int45] int NULL,
    [int46] int NULL,
    [int47] int NULL,
    [int48] int NULL,
    [int49] int NULL,
    [int50] int NULL,
    [bit1] bit NULL,
    [bit2] bit NULL,
    [bit3] bit NULL,
    [bit4] bit NULL,
    [bit5] bit NULL,
    [bit6] bit NULL,
    [bit7] bit NULL,
    [bit8] bit NULL,
    [bit9] bit NULL,
    [bit10] bit NULL,
    [bit11] bit NULL,
    [bit12] bit NULL,
    [bit13] bit NULL,
    [bit14] bit NULL,
    [bit15] bit NULL,
    [bit16] bit NULL,
    [bit17] bit NULL,
    [bit18] bit NULL,
    [bit19] bit NULL,
    [bit20] bit NULL,
    [bit21] bit NULL,
    [bit22] bit NULL,
    [bit23] bit NULL,
    [bit24] bit NULL,
    [bit25] bit NULL,
    [bit26] bit NULL,
    [bit27] bit NULL,
    [bit28] bit NULL,
    [bit29] bit NULL,
    [bit30] bit NULL,
    [bit31] bit NULL,
    [bit32] bit NULL,
    [bit33] bit NULL,
    [bit34] bit NULL,
    [bit35] bit NULL,
    [bit36] bit NULL,
    [bit37] bit NULL,
    [bit38] bit NULL,
    [bit39] bit NULL,
    [bit40] bit NULL,
    [bit41] bit NULL,
    [bit42] bit NULL,
    [bit43] bit NULL,
    [bit44] bit NULL,
    [bit45] bit NULL,
    [bit46] bit NULL,
    [bit47] bit NULL,
    [bit48] bit NULL,
    [bit49] bit NULL,
    [bit50] bit NULL,
    [dec1] decimal(18,4) NULL,
    [dec2] decimal(18,4) NULL,
    [dec3] decimal(18,4) NULL,
    [dec4] decimal(18,4) NULL,
    [dec5] decimal(18,4) NULL,
    [dec6] decimal(18,4) NULL,
    [dec7] decimal(18,4) NULL,
    [dec8] decimal(18,4) NULL,
    [dec9] decimal(18,4) NULL,
    [dec10] decimal(18,4) NULL,
    [dec11] decimal(18,4) NULL,
    [dec12] decimal(18,4) NULL,
    [dec13] decimal(18,4) NULL,
    [dec14] decimal(18,4) NULL,
    [dec15] decimal(18,4) NULL,
    [dec16] decimal(18,4) NULL,
    [dec17] decimal(18,4) NULL,
    [dec18] decimal(18,4) NULL,
    [dec19] decimal(18,4) NULL,
    [dec20] decimal(18,4) NULL,
    [dec21] decimal(18,4) NULL,
    [dec22] decimal(18,4) NULL,
    [dec23] decimal(18,4) NULL,
    [dec24] decimal(18,4) NULL,
    [dec25] decimal(18,4) NULL,
    [dec26] decimal(18,4) NULL,
    [dec27] decimal(18,4) NULL,
    [dec28] decimal(18,4) NULL,
    [dec29] decimal(18,4) NULL,
    [dec30] decimal(18,4) NULL,
    [dec31] decimal(18,4) NULL,
    [dec32] decimal(18,4) NULL,
    [dec33] decimal(18,4) NULL,
    [dec34] decimal(18,4) NULL,
    [dec35] decimal(18,4) NULL,
    [dec36] decimal(18,4) NULL,
    [dec37] decimal(18,4) NULL,
    [dec38] decimal(18,4) NULL,
    [dec39] decimal(18,4) NULL,
    [dec40] decimal(18,4) NULL,
    [dec41] decimal(18,4) NULL,
    [dec42] decimal(18,4) NULL,
    [dec43] decimal(18,4) NULL,
    [dec44] decimal(18,4) NULL,
    [dec45] decimal(18,4) NULL,
    [dec46] decimal(18,4) NULL,
    [dec47] decimal(18,4) NULL,
    [dec48] decimal(18,4) NULL,
    [dec49] decimal(18,4) NULL,
    [dec50] decimal(18,4) NULL,
    [dt1] datetime NULL,
    [dt2] datetime NULL,
    [dt3] datetime NULL,
    [dt4] datetime NULL,
    [dt5] datetime NULL,
    [dt6] datetime NULL,
    [dt7] datetime NULL,
    [dt8] datetime NULL,
    [dt9] datetime NULL,
    [dt10] datetime NULL,
    [dt11] datetime NULL,
    [dt12] datetime NULL,
    [dt13] datetime NULL,
    [dt14] datetime NULL,
    [dt15] datetime NULL,
    [dt16] datetime NULL,
    [dt17] datetime NULL,
    [dt18] datetime NULL,
    [dt19] datetime NULL,
    [dt20] datetime NULL,
    [guid1] uniqueidentifier NULL,
    [guid2] uniqueidentifier NULL,
    [guid3] uniqueidentifier NULL,
    [guid4] uniqueidentifier NULL,
    [guid5] uniqueidentifier NULL,
    CONSTRAINT [PK_SkCatalogueRecordLanguageSearchData] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCatalogueRecordProjections] (
    [id] int IDENTITY(1,1) NOT NULL,
    [recordId] int NOT NULL,
    [path] nvarchar(450) NOT NULL,
    [valueString] nvarchar(450) NULL,
    [valueInteger] int NULL,
    [valueDecimal] decimal(18,4) NULL,
    [valueDateTime] datetime NULL,
    [valueBoolean] bit NULL,
    CONSTRAINT [PK_SkCatalogueRecordProjections] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCatalogueRecordLanguageProjections] (
    [id] int IDENTITY(1,1) NOT NULL,
    [recordId] int NOT NULL,
    [languageId] int NOT NULL,
    [path] nvarchar(450) NOT NULL,
    [valueString] nvarchar(450) NULL,
    [valueInteger] int NULL,
    [valueDecimal] decimal(18,4) NULL,
    [valueDateTime] datetime NULL,
    [valueBoolean] bit NULL,
    CONSTRAINT [PK_SkCatalogueRecordLanguageProjections] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCatalogueOneToManyProjectionGroups] (
    [id] int IDENTITY(1,1) NOT NULL,
    [typeId] int NOT NULL,
    [code] nvarchar(100) NOT NULL,
    [xmlPath] nvarchar(450) NULL,
    [isLanguageSpecific] bit NOT NULL DEFAULT ((0)),
    [active] bit NOT NULL DEFAULT ((1)),
    CONSTRAINT [PK_SkCatalogueOneToManyProjectionGroups] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCatalogueOneToManyProjectionFieldData] (
    [id] int IDENTITY(1,1) NOT NULL,
    [groupId] int NOT NULL,
    [code] nvarchar(100) NOT NULL,
    [type] nvarchar(50) NULL,
    [searchColumn] nvarchar(50) NULL,
    [xmlPath] nvarchar(450) NULL,
    CONSTRAINT [PK_SkCatalogueOneToManyProjectionFieldData] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCatalogueOneToManyProjectionSearchData] (
    [id] int IDENTITY(1,1) NOT NULL,
    [recordId] int NOT NULL,
    [groupId] int NOT NULL,
    [languageId] int NULL,
    [hash] nvarchar(100) NULL,
    [strLong1] nvarchar(max) NULL,
    [strLong2] nvarchar(max) NULL,
    [strLong3] nvarchar(max) NULL,
    [strLong4] nvarchar(max) NULL,
    [strLong5] nvarchar(max) NULL,
    [strShort1] nvarchar(450) NULL,
    [strShort2] nvarchar(450) NULL,
    [strShort3] nvarchar(450) NULL,
    [strShort4] nvarchar(450) NULL,
    [strShort5] nvarchar(450) NULL,
    [strShort6] nvarchar(450) NULL,
    [strShort7] nvarchar(450) NULL,
    [strShort8] nvarchar(450) NULL,
    [strShort9] nvarchar(450) NULL,
    [strShort10] nvarchar(450) NULL,
    [strShort11] nvarchar(450) NULL,
    [strShort12] nvarchar(450) NULL,
    [strShort13] nvarchar(450) NULL,
    [strShort14] nvarchar(450) NULL,
    [strShort15] nvarchar(450) NULL,
    [strShort16] nvarchar(450) NULL,
    [strShort17] nvarchar(450) NULL,
    [strShort18] nvarchar(450) NULL,
    [strShort19] nvarchar(450) NULL,
    [strShort20] nvarchar(450) NULL,
    [int1] int NULL,
    [int2] int NULL,
    [int3] int NULL,
    [int4] int NULL,
    [int5] int NULL,
    [int6] int NULL,
    [int7] int NULL,
    [int8] int NULL,
    [int9] int NULL,
    [int10] int NULL,
    [int11] int NULL,
    [int12] int NULL,
    [int13] int NULL,
    [int14] int NULL,
    [int15] int NULL,
    [int16] int NULL,
    [int17] int NULL,
    [int18] int NULL,
    [int19] int NULL,
    [int20] int NULL,
    [int21] int NULL,
    [int22] int NULL,
    [int23] int NULL,
    [int24] int NULL,
    [int25] int NULL,
    [int26] int NULL,
    [int27] int NULL,
    [int28] int NULL,
    [int29] int NULL,
    [int30] int NULL,
    [int31] int NULL,
    [int32] int NULL,
    [int33] int NULL,
    [int34] int NULL,
    [int35] int NULL,
    [int36] int NULL,
    [int37] int NULL,
    [int38] int NULL,
    [int39] int NULL,
    [int40] int NULL,
    [int41] int NULL,
    [int42] int NULL,
    [int43] int NULL,
    [int44] int NULL,
    [int45] int NULL,
    [int46] int NULL,
    [int47] int NULL,
    [int48] int NULL,
    [int49] int NULL,
    [int50] int NULL,
    [bit1] bit NULL,
    [bit2] bit NULL,
    [bit3] bit NULL,
    [bit4] bit NULL,
    [bit5] bit NULL,
    [bit6] bit NULL,
    [bit7] bit NULL,
    [bit8] bit NULL,
    [bit9] bit NULL,
    [bit10] bit NULL,
    [bit11] bit NULL,
    [bit12] bit NULL,
    [bit13] bit NULL,
    [bit14] bit NULL,
    [bit15] bit NULL,
    [bit16] bit NULL,
    [bit17] bit NULL,
    [bit18] bit NULL,
    [bit19] bit NULL,
    [bit20] bit NULL,
    [bit21] bit NULL,
    [bit22] bit NULL,
    [bit23] bit NULL,
    [bit24] bit NULL,
    [bit25] bit NULL,
    [bit26] bit NULL,
    [bit27] bit NULL,
    [bit28] bit NULL,
    [bit29] bit NULL,
    [bit30] bit NULL,
    [bit31] bit NULL,
    [bit32] bit NULL,
    [bit33] bit NULL,
    [bit34] bit NULL,
    [bit35] bit NULL,
    [bit36] bit NULL,
    [bit37] bit NULL,
    [bit38] bit NULL,
    [bit39] bit NULL,
    [bit40] bit NULL,
    [bit41] bit NULL,
    [bit42] bit NULL,
    [bit43] bit NULL,
    [bit44] bit NULL,
    [bit45] bit NULL,
    [bit46] bit NULL,
    [bit47] bit NULL,
    [bit48] bit NULL,
    [bit49] bit NULL,
    [bit50] bit NULL,
    [dec1] decimal(18,4) NULL,
    [dec2] decimal(18,4) NULL,
    [dec3] decimal(18,4) NULL,
    [dec4] decimal(18,4) NULL,
    [dec5] decimal(18,4) NULL,
    [dec6] decimal(18,4) NULL,
    [dec7] decimal(18,4) NULL,
    [dec8] decimal(18,4) NULL,
    [dec9] decimal(18,4) NULL,
    [dec10] decimal(18,4) NULL,
    [dec11] decimal(18,4) NULL,
    [dec12] decimal(18,4) NULL,
    [dec13] decimal(18,4) NULL,
    [dec14] decimal(18,4) NULL,
    [dec15] decimal(18,4) NULL,
    [dec16] decimal(18,4) NULL,
    [dec17] decimal(18,4) NULL,
    [dec18] decimal(18,4) NULL,
    [dec19] decimal(18,4) NULL,
    [dec20] decimal(18,4) NULL,
    [dec21] decimal(18,4) NULL,
    [dec22] decimal(18,4) NULL,
    [dec23] decimal(18,4) NULL,
    [dec24] decimal(18,4) NULL,
    [dec25] decimal(18,4) NULL,
    [dec26] decimal(18,4) NULL,
    [dec27] decimal(18,4) NULL,
    [dec28] decimal(18,4) NULL,
    [dec29] decimal(18,4) NULL,
    [dec30] decimal(18,4) NULL,
    [dec31] decimal(18,4) NULL,
    [dec32] decimal(18,4) NULL,
    [dec33] decimal(18,4) NULL,
    [dec34] decimal(18,4) NULL,
    [dec35] decimal(18,4) NULL,
    [dec36] decimal(18,4) NULL,
    [dec37] decimal(18,4) NULL,
    [dec38] decimal(18,4) NULL,
    [dec39] decimal(18,4) NULL,
    [dec40] decimal(18,4) NULL,
    [dec41] decimal(18,4) NULL,
    [dec42] decimal(18,4) NULL,
    [dec43] decimal(18,4) NULL,
    [dec44] decimal(18,4) NULL,
    [dec45] decimal(18,4) NULL,
    [dec46] decimal(18,4) NULL,
    [dec47] decimal(18,4) NULL,
    [dec48] decimal(18,4) NULL,
    [dec49] decimal(18,4) NULL,
    [dec50] decimal(18,4) NULL,
    [dt1] datetime NULL,
    [dt2] datetime NULL,
    [dt3] datetime NULL,
    [dt4] datetime NULL,
    [dt5] datetime NULL,
    [dt6] datetime NULL,
    [dt7] datetime NULL,
    [dt8] datetime NULL,
    [dt9] datetime NULL,
    [dt10] datetime NULL,
    [dt11] datetime NULL,
    [dt12] datetime NULL,
    [dt13] datetime NULL,
    [dt14] datetime NULL,
    [dt15] datetime NULL,
    [dt16] datetime NULL,
    [dt17] datetime NULL,
    [dt18] datetime NULL,
    [dt19] datetime NULL,
    [dt20] datetime NULL,
    [guid1] uniqueidentifier NULL,
    [guid2] uniqueidentifier NULL,
    [guid3] uniqueidentifier NULL,
    [guid4] uniqueidentifier NULL,
    [guid5] uniqueidentifier NULL,
    CONSTRAINT [PK_SkCatalogueOneToManyProjectionSearchData] PRIMARY KEY CLUSTERED ([id])
)
GO
-- CRM: customers, mailboxes, messages, campaigns
CREATE TABLE [dbo].[SkCRMRoles] (
    [id] int IDENTITY(1,1) NOT NULL,
    [name] nvarchar(255) NOT NULL,
    CONSTRAINT [PK_SkCRMRoles] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMCustomers] (
    [id] int IDENTITY(1,1) NOT NULL,
    [guid] nvarchar(36) NOT NULL DEFAULT (CONVERT(nvarchar(36), newid())),
    [email] nvarchar(255) NULL,
    [dataId] int NULL,
    [company] nvarchar(255) NULL,
    [name] nvarchar(255) NULL,
    [surname] nvarchar(255) NULL,
    [address1] nvarchar(255) NULL,
    [address2] nvarchar(255) NULL,
    [city] nvarchar(255) NULL,
    [zip] int NULL,
    [country] nvarchar(255) NULL,
    [phone1] nvarchar(50) NULL,
    [phone2] nvarchar(50) NULL,
    [fax] nvarchar(50) NULL,
    [password] nvarchar(255) NULL,
    [blockEmails] bit NOT NULL DEFAULT ((0)),
    [emailVerified] bit NOT NULL DEFAULT ((0)),
    [hardError] bit NOT NULL DEFAULT ((0)),
    [hardErrorMessage] nvarchar(max) NULL,
    [softError] bit NOT NULL DEFAULT ((0)),
    [softErrorMessage] nvarchar(max) NULL,
    [errorDate] datetime NULL,
    [messageId] int NULL,
    [createdOn] datetime NOT NULL DEFAULT (getdate()),
    [updatedOn] datetime NULL,
    [updatedBy] int NULL,
    CONSTRAINT [PK_SkCRMCustomers] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMCustomerData] (
    [id] int IDENTITY(1,1) NOT NULL,
    [customerId] int NOT NULL,
    [company] nvarchar(255) NULL,
    [email] nvarchar(255) NULL,
    [name] nvarchar(255) NULL,
    [surname] nvarchar(255) NULL,
    [address1] nvarchar(255) NULL,
    [address2] nvarchar(255) NULL,
    [city] nvarchar(255) NULL,
    [zip] int NULL,
    [country] nvarchar(255) NULL,
    [phone1] nvarchar(50) NULL,
    [phone2] nvarchar(50) NULL,
    [fax] nvarchar(50) NULL,
    [customXml] nvarchar(max) NULL,
    [createdBy] int NULL,
    [blockEmails] bit NOT NULL DEFAULT ((0)),
    [emailVerified] bit NOT NULL DEFAULT ((0)),
    [dateCreated] datetime NOT NULL DEFAULT (getdate()),
    CONSTRAINT [PK_SkCRMCustomerData] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMCustomerRoles] (
    [id] int IDENTITY(1,1) NOT NULL,
    [customerId] int NOT NULL,
    [roleId] int NOT NULL,
    CONSTRAINT [PK_SkCRMCustomerRoles] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMMailboxes] (
    [id] int IDENTITY(1,1) NOT NULL,
    [parentId] int NULL,
    [siteId] int NULL,
    [type] nvarchar(10) NULL,
    [name] nvarchar(255) NOT NULL,
    [email] nvarchar(255) NULL,
    [server] nvarchar(255) NULL,
    [port] int NULL,
    [username] nvarchar(255) NULL,
    [password] nvarchar(255) NULL,
    [ssl] bit NOT NULL DEFAULT ((0)),
    [leaveCopy] bit NOT NULL DEFAULT ((0)),
    [useReplyTo] bit NOT NULL DEFAULT ((0)),
    [userTemplateFile] nvarchar(450) NULL,
    [genericTemplateFile] nvarchar(450) NULL,
    [genericTemplateContent] nvarchar(max) NULL,
    [autoReply] bit NOT NULL DEFAULT ((0)),
    [autoReplyToSentItems] bit NOT NULL DEFAULT ((0)),
    [autoReplyTemplateContent] nvarchar(max) NULL,
    [autoReplyEmbedImages] bit NOT NULL DEFAULT ((0)),
    [dkimSignature] bit NOT NULL DEFAULT ((0)),
    [dkimSignatureKeySelector] nvarchar(255) NULL,
    [dkimSignaturePrivateKey] nvarchar(max) NULL,
    [dkimSignaturePublicKey] nvarchar(max) NULL,
    [movedMessageStatusId] int NULL,
    [roleId] int NULL,
    [sendEmailsViaMailboxId] int NULL,
    CONSTRAINT [PK_SkCRMMailboxes] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMMailboxStatuses] (
    [id] int IDENTITY(1,1) NOT NULL,
    [mailboxId] int NOT NULL,
    [name] nvarchar(255) NOT NULL,
    [allowAll] bit NOT NULL DEFAULT ((0)),
    [rules] nvarchar(max) NULL,
    CONSTRAINT [PK_SkCRMMailboxStatuses] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMMailboxLog] (
    [id] int IDENTITY(1,1) NOT NULL,
    [mailboxId] int NOT NULL,
    [object] nvarchar(50) NULL,
    [date] datetime NOT NULL DEFAULT (getdate()),
    [message] nvarchar(max) NULL,
    [success] bit NOT NULL DEFAULT ((1)),
    [messageId] int NULL,
    CONSTRAINT [PK_SkCRMMailboxLog] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMMailboxSeenUidls] (
    [id] int IDENTITY(1,1) NOT NULL,
    [mailboxId] int NOT NULL,
    [uidl] nvarchar(255) NOT NULL,
    [dateSeen] datetime NOT NULL DEFAULT (getdate()),
    CONSTRAINT [PK_SkCRMMailboxSeenUidls] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMMessages] (
    [id] int IDENTITY(1,1) NOT NULL,
    [mailboxId] int NOT NULL,
    [type] nvarchar(10) NULL,
    [date] datetime NOT NULL DEFAULT (getdate()),
    [subject] nvarchar(max) NULL,
    [header] nvarchar(max) NULL,
    [bodyHtml] nvarchar(max) NULL,
    [bodyText] nvarchar(max) NULL,
    [direction] nvarchar(10) NULL,
    [customerId] int NULL,
    [fromEmail] nvarchar(255) NULL,
    [fromEmailName] nvarchar(255) NULL,
    [replyTo] nvarchar(255) NULL,
    [userId] int NULL,
    [status] nvarchar(10) NULL,
    [threadStatusId] int NULL,
    [referenceId] int NULL,
    [hasFileAttachments] bit NOT NULL DEFAULT ((0)),
    [hasEmbeddedAttachments] bit NOT NULL DEFAULT ((0)),
    [active] bit NOT NULL DEFAULT ((1)),
    [dateDeleted] datetime NULL,
    [deletedById] int NULL,
    CONSTRAINT [PK_SkCRMMessages] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMMessageRecipients] (
    [id] int IDENTITY(1,1) NOT NULL,
    [messageId] int NOT NULL,
    [email] nvarchar(255) NULL,
    [name] nvarchar(255) NULL,
    [customerId] int NULL,
    [order] int NOT NULL DEFAULT ((0)),
    [type] nvarchar(10) NULL,
    CONSTRAINT [PK_SkCRMMessageRecipients] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMStorage] (
    [id] int IDENTITY(1,1) NOT NULL,
    [messageId] int NULL,
    [file] nvarchar(450) NOT NULL,
    CONSTRAINT [PK_SkCRMStorage] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMMessageAttachments] (
    [id] int IDENTITY(1,1) NOT NULL,
    [messageId] int NOT NULL,
    [fileId] int NOT NULL,
    [userId] int NULL,
    [contentId] nvarchar(255) NULL,
    [type] nvarchar(10) NULL DEFAULT ('F'),
    CONSTRAINT [PK_SkCRMMessageAttachments] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMMessageFormFields] (
    [id] int IDENTITY(1,1) NOT NULL,
    [messageId] int NOT NULL,
    [uniqueId] nvarchar(255) NOT NULL,
    [type] nvarchar(50) NOT NULL,
    [name] nvarchar(255) NOT NULL,
    [description] nvarchar(max) NOT NULL,
    [value] nvarchar(max) NOT NULL,
    [valueString] nvarchar(max) NULL,
    [valueInteger] int NULL,
    [valueDecimal] decimal(18,4) NULL,
    [valueDateTime] datetime NULL,
    [valueBoolean] bit NULL,
    [order] int NOT NULL DEFAULT ((0)),
    CONSTRAINT [PK_SkCRMMessageFormFields] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMMessageEvents] (
    [id] int IDENTITY(1,1) NOT NULL,
    [messageId] int NOT NULL,
    [userId] int NULL,
    [event] nvarchar(100) NULL,
    [xml] nvarchar(max) NULL,
    [date] datetime NOT NULL DEFAULT (getdate()),
    CONSTRAINT [PK_SkCRMMessageEvents] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMMessageStatuses] (
    [id] int IDENTITY(1,1) NOT NULL,
    [messageId] int NOT NULL,
    [mailboxStatusId] int NOT NULL,
    [userId] int NOT NULL,
    [date] datetime NOT NULL DEFAULT (getdate()),
    CONSTRAINT [PK_SkCRMMessageStatuses] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMCampaigns] (
    [id] int IDENTITY(1,1) NOT NULL,
    [parentId] int NULL,
    [mailboxId] int NOT NULL,
    [folder] bit NOT NULL DEFAULT ((0)),
    [name] nvarchar(255) NOT NULL,
    [publicName] nvarchar(255) NULL,
    [fromEmail] nvarchar(255) NULL,
    [fromName] nvarchar(255) NULL,
    [fromEmailEditable] bit NOT NULL DEFAULT ((0)),
    [fromNameEditable] bit NOT NULL DEFAULT ((0)),
    [filters] nvarchar(max) NULL,
    [templateUrl] nvarchar(450) NULL,
    [autoCreateRules] nvarchar(max) NULL,
    [importRules] nvarchar(max) NULL,
    [order] int NOT NULL DEFAULT ((0)),
    CONSTRAINT [PK_SkCRMCampaigns] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMCampaignCustomers] (
    [id] int IDENTITY(1,1) NOT NULL,
    [campaignId] int NOT NULL,
    [customerId] int NOT NULL,
    [secondary] bit NOT NULL DEFAULT ((0)),
    CONSTRAINT [PK_SkCRMCampaignCustomers] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMCampaignMessages] (
    [id] int IDENTITY(1,1) NOT NULL,
    [campaignId] int NOT NULL,
    [jobId] int NOT NULL DEFAULT ((0)),
    [subject] nvarchar(max) NOT NULL,
    [googleCampaignName] nvarchar(255) NULL,
    [content] nvarchar(max) NULL,
    [contentEditable] bit NOT NULL DEFAULT ((0)),
    [fromEmail] nvarchar(255) NULL,
    [fromName] nvarchar(255) NULL,
    [status] nvarchar(10) NOT NULL,
    [measureStats] bit NOT NULL DEFAULT ((0)),
    [embedAllImages] bit NOT NULL DEFAULT ((0)),
    [firstImageUrl] nvarchar(2000) NULL,
    [createdByUserId] int NULL,
    [createdOn] datetime NOT NULL DEFAULT (getdate()),
    [modifiedByUserId] int NULL,
    [modifiedOn] datetime NULL,
    [sentOn] datetime NULL,
    CONSTRAINT [PK_SkCRMCampaignMessages] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMCampaignMessageCustomers] (
    [id] int IDENTITY(1,1) NOT NULL,
    [hash] nvarchar(100) NOT NULL,
    [messageId] int NOT NULL,
    [customerId] int NOT NULL,
    [campaignId] int NOT NULL,
    [sent] bit NOT NULL DEFAULT ((0)),
    [sentDate] datetime NULL,
    [error] bit NOT NULL DEFAULT ((0)),
    [errorMessage] nvarchar(max) NULL,
    CONSTRAINT [PK_SkCRMCampaignMessageCustomers] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMCampaignMessageLinks] (
    [id] int IDENTITY(1,1) NOT NULL,
    [hash] nvarchar(100) NOT NULL,
    [messageId] int NOT NULL,
    [campaignId] int NOT NULL,
    [url] nvarchar(2000) NOT NULL,
    CONSTRAINT [PK_SkCRMCampaignMessageLinks] PRIMARY KEY CLUSTERED ([id])
)
GO
CREATE TABLE [dbo].[SkCRMCampaignMessageAttachments] (
    [id] int IDENTITY(1,1) NOT NULL,
    [messageId] int NOT NULL,
    [fileId] int NULL,
    [file] nvarchar(450) NULL,
    CONSTRAINT [PK_SkCRMCampaignMessageAttachments] PRIMARY KEY CLUSTERED ([id])
)
GO
-- Procedures

-- Records a warning once per (module, code, objectString, parameter1); a repeat counts up and
-- keeps the last URL and date. Core.Translate calls it for each missing translation.
CREATE PROCEDURE [dbo].[SkAddWarning]
    @module nvarchar(100),
    @code nvarchar(100),
    @objectString nvarchar(450) = NULL,
    @parameter1 nvarchar(450) = NULL,
    @parameter2 nvarchar(450) = NULL,
    @url nvarchar(2000) = NULL
AS
BEGIN
    SET NOCOUNT ON
    UPDATE [SkWarnings] SET [count] = [count] + 1, [dateLast] = getdate(), [url] = @url
        WHERE [module] = @module AND [code] = @code
        AND COALESCE([objectString], N'') = COALESCE(@objectString, N'')
        AND COALESCE([parameter1], N'') = COALESCE(@parameter1, N'')
        AND COALESCE([parameter2], N'') = COALESCE(@parameter2, N'')
    INSERT INTO [SkWarnings] ([module], [code], [objectString], [parameter1], [parameter2], [url])
        SELECT @module, @code, @objectString, @parameter1, @parameter2, @url
        WHERE NOT EXISTS (SELECT [id] FROM [SkWarnings]
            WHERE [module] = @module AND [code] = @code
            AND COALESCE([objectString], N'') = COALESCE(@objectString, N'')
            AND COALESCE([parameter1], N'') = COALESCE(@parameter1, N'')
            AND COALESCE([parameter2], N'') = COALESCE(@parameter2, N''))
END
GO

-- Renumbers the records of one catalogue menu 1, 2, 3, ... in their present order (sortOrder,
-- then recordId), so that the in-between values that GetRecordSortOrder hands out (neighbours'
-- mean, max + 0.9, min - 0.9) become whole positions again.
CREATE PROCEDURE [dbo].[SkCatalogueMenuAssociationsRebuildSortOrder]
    @menuId int
AS
BEGIN
    SET NOCOUNT ON
    UPDATE [SkCatalogueMenuAssociations] SET [sortOrder] = [r].[position]
    FROM (SELECT [x].[id], 1 + (
            SELECT COUNT(*) FROM [SkCatalogueMenuAssociations] [o]
            WHERE [o].[menuId] = @menuId
            AND ([o].[sortOrder] < [x].[sortOrder]
                OR ([o].[sortOrder] = [x].[sortOrder] AND [o].[recordId] < [x].[recordId])
                OR ([o].[sortOrder] = [x].[sortOrder] AND [o].[recordId] = [x].[recordId] AND [o].[id] < [x].[id]))) AS [position]
        FROM [SkCatalogueMenuAssociations] [x]
        WHERE [x].[menuId] = @menuId) [r]
    WHERE [r].[id] = [SkCatalogueMenuAssociations].[id]
END
GO
