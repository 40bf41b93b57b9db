-- The smallest data the example web site needs (001_ValtaVik/example): one site, its aliases for
-- the example host's address (http://127.0.0.1:8090/ and http://localhost:8090/; Core.Initialize
-- matches the request's root URL LIKE '%' + aliasUrl + '%'), and two languages, the first being
-- the site's own. Run after schema.sql.
SET IDENTITY_INSERT [SkLanguages] ON
INSERT INTO [SkLanguages] ([id], [name], [code], [active], [priority]) VALUES (1, N'English', N'en', 1, 1)
INSERT INTO [SkLanguages] ([id], [name], [code], [active], [priority]) VALUES (2, N'Slovenščina', N'sl', 1, 2)
SET IDENTITY_INSERT [SkLanguages] OFF
GO
SET IDENTITY_INSERT [SkSites] ON
INSERT INTO [SkSites] ([id], [code], [name], [languageId], [visible], [order], [includeInSiteMapIndex]) VALUES (1, N'example', N'Example site', 1, 1, 1, 1)
SET IDENTITY_INSERT [SkSites] OFF
GO
SET IDENTITY_INSERT [SkSiteAliases] ON
INSERT INTO [SkSiteAliases] ([id], [siteId], [aliasUrl], [active], [primary]) VALUES (1, 1, N'http://127.0.0.1:8090/', 1, 1)
INSERT INTO [SkSiteAliases] ([id], [siteId], [aliasUrl], [active], [primary]) VALUES (2, 1, N'http://localhost:8090/', 1, 0)
SET IDENTITY_INSERT [SkSiteAliases] OFF
GO

-- The example page's translated text (Core.Translate, by path and language).
INSERT INTO [SkTranslations] ([path], [translation], [languageId]) VALUES (N'example/welcome', N'Welcome to the example site.', 1)
GO
