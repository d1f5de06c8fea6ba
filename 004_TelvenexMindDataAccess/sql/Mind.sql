-- The database the data-access classes (004's Co* classes, 005's Memory, ConceptionStorage,
-- CoSNPattern, Corpus) read and write: schemas, tables, views and stored procedures, with the columns
-- their queries and typed DataSets name, in their plainest working form. Batches end at GO lines.

CREATE SCHEMA Pattern
GO
CREATE SCHEMA ChineseTreebank
GO
CREATE SCHEMA Social
GO
CREATE SCHEMA Knowledge
GO
CREATE SCHEMA Cilin
GO
CREATE SCHEMA Pyramid
GO
CREATE SCHEMA [语句分析]
GO

-- Concepts, the semantic web and logic facts (dbo)
CREATE TABLE Conceptions (
    Conception nchar(20) NOT NULL PRIMARY KEY,
    Parent nchar(20) NULL,
    Synonym nchar(20) NULL,
    EngWord nchar(50) NULL,
    UpdateDate datetime NULL DEFAULT getdate(),
    IsSemantic bit NULL)
GO
CREATE TABLE ConceptionAttributes (
    Conception nchar(20) NOT NULL,
    Attribute nchar(50) NOT NULL,
    PRIMARY KEY (Conception, Attribute))
GO
CREATE TABLE SemanticWeb (Front nchar(20) NOT NULL, Relation nchar(20) NOT NULL, Back nchar(20) NOT NULL)
GO
CREATE TABLE Relation (relationid int IDENTITY(1,1) PRIMARY KEY, Relation nchar(10) NOT NULL, Format nchar(10) NULL)
GO
CREATE TABLE Fact (factid int IDENTITY(1,1) PRIMARY KEY, relation nchar(10) NOT NULL, subtype nchar(10) NULL, individuals nchar(100) NOT NULL)
GO
CREATE UNIQUE INDEX IX_Fact ON Fact (relation, subtype, individuals)
GO
CREATE TABLE Symptom (SymptomId int IDENTITY(1,1) PRIMARY KEY, Organ nchar(20) NOT NULL, Symptom nchar(50) NOT NULL, Comments text NULL)
GO
CREATE TABLE Disease (DiseaseId int IDENTITY(1,1) PRIMARY KEY, Disease nchar(50) NOT NULL, Cure text NULL)
GO
CREATE TABLE SymptomDisease (SymptomId int NOT NULL REFERENCES Symptom (SymptomId), DiseaseId int NOT NULL REFERENCES Disease (DiseaseId))
GO
CREATE VIEW SymptomDiseaseView AS
SELECT s.Organ, s.Symptom, d.DiseaseId, d.Disease FROM Symptom s JOIN SymptomDisease sd ON sd.SymptomId = s.SymptomId JOIN Disease d ON d.DiseaseId = sd.DiseaseId
GO
CREATE VIEW DiseaseCureView AS
SELECT DiseaseId, Disease, Cure FROM Disease
GO
CREATE TABLE Schedule (Customer nchar(50) NULL, StartTime datetime NOT NULL, EndTime datetime NOT NULL)
GO

-- Words of the dictionary (CoWords; the procedures are called as <Architecture>.X, dbo when unset)
CREATE TABLE WordType (TypeId nchar(10) NOT NULL PRIMARY KEY, WordType nchar(20) NOT NULL)
GO
CREATE TABLE Words (
    Character nchar(1) NOT NULL,
    Word nchar(50) NOT NULL,
    Conception nchar(20) NULL,
    TypeId nchar(10) NULL,
    Example nvarchar(200) NULL,
    Frequency int NULL,
    Priority int NULL)
GO
CREATE VIEW WordsView AS
SELECT w.Character, w.Word, w.Conception, w.TypeId, w.Example, w.Frequency, w.Priority, t.WordType FROM Words w LEFT JOIN WordType t ON t.TypeId = w.TypeId
GO
CREATE PROCEDURE InsertWord @Word nchar(50), @Conception nchar(20), @WordType nchar(10), @Example nchar(200), @Frequency int, @NewPriority int
AS
INSERT INTO Words (Character, Word, Conception, TypeId, Example, Frequency, Priority)
VALUES (SUBSTRING(@Word, 1, 1), @Word, @Conception, @WordType, @Example, @Frequency, @NewPriority)
GO
CREATE PROCEDURE ModifyWord @Word nchar(50), @OriginalConception nchar(20), @Conception nchar(20), @Example nchar(200), @NewType nchar(10), @NewFrequency int, @NewPriority int
AS
UPDATE Words SET Conception = @Conception, Example = @Example, TypeId = @NewType, Frequency = @NewFrequency, Priority = @NewPriority
WHERE Word = @Word AND Conception = @OriginalConception
GO
CREATE PROCEDURE ModifyWordType @Word nchar(50), @OriginalType nchar(10), @NewType nchar(10)
AS
UPDATE Words SET TypeId = @NewType WHERE Word = @Word AND TypeId = @OriginalType
GO
CREATE PROCEDURE DeleteWord @Word nchar(50), @Conception nchar(20)
AS
DELETE FROM Words WHERE Word = @Word AND Conception = @Conception
GO

-- The ancestors of a concept as one path, root first: root/.../parent/concept
CREATE PROCEDURE GetConceptionHierarchy @EndConception nchar(20), @ConceptionHierarchy nchar(200) OUTPUT
AS
BEGIN
    DECLARE @Parent nchar(20)
    SET @ConceptionHierarchy = RTRIM(@EndConception)
    SELECT @Parent = Parent FROM Conceptions WHERE Conception = @EndConception
    WHILE @Parent IS NOT NULL AND @Parent <> ''
    BEGIN
        SET @ConceptionHierarchy = CONCAT(RTRIM(@Parent), '/', @ConceptionHierarchy)
        SET @EndConception = @Parent
        SET @Parent = NULL
        SELECT @Parent = Parent FROM Conceptions WHERE Conception = @EndConception
    END
END
GO

-- Sentences of the corpus and the results of analysing them
CREATE TABLE Sentence (
    SentenceId int IDENTITY(1,1) PRIMARY KEY,
    Sentence nchar(200) NOT NULL UNIQUE,
    SemanticTree text NULL,
    WordsSegment text NULL,
    Success bit NULL,
    Consistant bit NULL,
    Mistake bit NULL,
    InputDate datetime NULL DEFAULT getdate(),
    RevisedTree text NULL,
    ComputedTree text NULL,
    Enable bit NULL,
    FENSALIXConsistant bit NULL,
    SourceId int NULL,
    SegmentPattern nchar(100) NULL,
    WordsNumber int NULL,
    ICTCSegment text NULL,
    ICTCSegCorrect bit NULL,
    ICTCCCCCorrect bit NULL,
    ICTCWordsNumber int NULL,
    PCFGSuccess bit NULL,
    PCFGCorrect bit NULL,
    TELRARATree text NULL,
    Clinched bit NULL,
    Caliber text NULL)
GO
CREATE TABLE Sentence_Phenomena (SentenceId int NOT NULL REFERENCES Sentence (SentenceId), PhenomenonId int NOT NULL, PRIMARY KEY (SentenceId, PhenomenonId))
GO
CREATE TABLE UNLUResult (
    SentenceId int NOT NULL PRIMARY KEY REFERENCES Sentence (SentenceId),
    Success bit NULL,
    Correct bit NULL,
    ResultTree text NULL,
    ProcessTime int NULL,
    WordsNumber int NULL,
    SegCorrect bit NULL,
    CorrectSegmentNumber int NULL,
    CorrectWordTypeNumber int NULL,
    StateNumber int NULL)
GO

-- Logs of parsing and question answering; correspondents
CREATE TABLE ParseLog (Id int IDENTITY(1,1) PRIMARY KEY, Success bit NULL, Sentence text NULL, ResultTree xml NULL, ProcessTime int NULL, Correct bit NULL, ErrorType nchar(20) NULL)
GO
CREATE TABLE QALog (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Success bit NULL,
    Question nchar(200) NULL,
    SemanticTree xml NULL,
    Answer text NULL,
    ProcessTime int NULL,
    CId int NULL,
    QADate datetime NULL DEFAULT getdate(),
    NewNode int NULL,
    NewEdge int NULL,
    ParseCorrect bit NULL,
    AnswerCorrect bit NULL)
GO
CREATE TABLE QATutor (
    TutoringId int IDENTITY(1,1) PRIMARY KEY,
    QId int NOT NULL REFERENCES QALog (Id),
    Answer text NULL,
    SemanticTree xml NULL,
    TutorDate datetime NULL,
    ParseCorrect bit NULL,
    Learned bit NULL)
GO
CREATE VIEW QATutorLog AS
SELECT t.TutoringId, t.QId, t.Answer, t.SemanticTree, t.TutorDate, t.ParseCorrect, t.Learned, q.Question, q.CId FROM QATutor t JOIN QALog q ON q.Id = t.QId
GO
-- a correspondent's contributions start at 0 (Correspondent reads them as int)
CREATE TABLE Correspondents (CorrespondentId int IDENTITY(1,1) PRIMARY KEY, IPAddress nchar(50) NULL, CreateDate datetime NULL, NewNode int NOT NULL DEFAULT 0, NewEdge int NOT NULL DEFAULT 0)
GO
CREATE TABLE [Social].[Correspondents] (CorrespondentId int IDENTITY(1,1) PRIMARY KEY, Email nchar(100) NOT NULL, FirstMeetDate datetime NULL, LastMeetDate datetime NULL)
GO
-- The id of the correspondent with this e-mail, made on the first meeting
CREATE PROCEDURE GetCorrespondentIdByEmail @Email nchar(100), @CorrespondentId int OUTPUT
AS
BEGIN
    SET @CorrespondentId = NULL
    SELECT @CorrespondentId = CorrespondentId FROM [Social].[Correspondents] WHERE Email = @Email
    IF @CorrespondentId IS NULL
    BEGIN
        INSERT INTO [Social].[Correspondents] (Email, FirstMeetDate, LastMeetDate) VALUES (@Email, getdate(), getdate())
        SET @CorrespondentId = @@IDENTITY
    END
END
GO

-- Semantic patterns (dbo and ChineseTreebank)
CREATE TABLE SemanticPattern (
    PatternId int IDENTITY(1,1) PRIMARY KEY,
    Pattern nchar(100) NOT NULL,
    Nodes nchar(100) NULL,
    Conception nchar(20) NOT NULL,
    Type nchar(20) NULL,
    Example text NULL,
    Core int NULL,
    PatternXml xml NULL,
    PatternType nchar(20) NULL,
    IsTransitive bit NULL,
    UpdateDate datetime NULL DEFAULT getdate(),
    Attributes ntext NULL,
    IsSentence bit NULL,
    Lang nchar(10) NULL DEFAULT 'cn')
GO
CREATE TABLE [ChineseTreebank].[SemanticPattern] (
    PatternId int IDENTITY(1,1) PRIMARY KEY,
    Pattern nchar(100) NOT NULL,
    Nodes nchar(100) NULL,
    Conception nchar(20) NOT NULL,
    Type nchar(20) NULL,
    Example text NULL,
    Core int NULL,
    PatternXml xml NULL,
    PatternType nchar(20) NULL,
    IsTransitive bit NULL,
    UpdateDate datetime NULL DEFAULT getdate(),
    Attributes ntext NULL,
    IsSentence bit NULL,
    Lang nchar(10) NULL DEFAULT 'cn')
GO
CREATE TABLE [ChineseTreebank].[SemanticPatternSource] (
    InstanceId bigint NOT NULL PRIMARY KEY,
    SentenceId int NOT NULL,
    Start smallint NOT NULL,
    Length smallint NOT NULL,
    PatternId int NULL,
    Label nchar(20) NULL,
    Text text NULL,
    TreePath nchar(100) NULL,
    ParentId bigint NULL,
    Role int NULL,
    NodeId int NULL)
GO
CREATE VIEW SemanticPatternView AS
SELECT p.PatternId, p.Pattern, p.Nodes, p.Conception, p.Type, p.Example, p.Core, p.PatternXml, p.PatternType, p.IsTransitive, p.UpdateDate, p.Attributes, p.IsSentence, p.Lang,
    (SELECT COUNT(*) FROM [ChineseTreebank].[SemanticPatternSource] s WHERE s.PatternId = p.PatternId) AS InstanceNumber
FROM SemanticPattern p
GO
CREATE VIEW [ChineseTreebank].[SemanticPatternView] AS
SELECT p.PatternId, p.Pattern, p.Nodes, p.Conception, p.Type, p.Example, p.Core, p.PatternXml, p.PatternType, p.IsTransitive, p.UpdateDate, p.Attributes, p.IsSentence, p.Lang,
    (SELECT COUNT(*) FROM [ChineseTreebank].[SemanticPatternSource] s WHERE s.PatternId = p.PatternId) AS InstanceNumber
FROM [ChineseTreebank].[SemanticPattern] p
GO
CREATE VIEW SemanticPatternSourceView AS
SELECT s.PatternId, p.Pattern, s.SentenceId FROM [ChineseTreebank].[SemanticPatternSource] s JOIN [ChineseTreebank].[SemanticPattern] p ON p.PatternId = s.PatternId
GO
-- Grammar rules (CoSemanticRule, RuleManager): each rule once by its text, and the sentences whose trees use it
CREATE TABLE SemanticRule (RuleId int IDENTITY(1,1) PRIMARY KEY, [Rule] nchar(200) NOT NULL UNIQUE, Conception nchar(50) NOT NULL, RightSide nchar(200) NOT NULL, Attributes nchar(400) NULL, ShortWin bit NULL)
GO
CREATE TABLE SemanticRuleSource (RuleId int NOT NULL REFERENCES SemanticRule (RuleId), SentenceId int NOT NULL, Path nchar(100) NULL)
GO
CREATE VIEW SemanticRuleView AS
SELECT r.RuleId, r.[Rule], r.Conception, r.RightSide, r.Attributes, r.ShortWin,
    (SELECT COUNT(*) FROM SemanticRuleSource s WHERE s.RuleId = r.RuleId) AS Sources
FROM SemanticRule r
GO
CREATE VIEW SemanticRuleSourceView AS
SELECT s.RuleId, r.[Rule], s.SentenceId, s.Path FROM SemanticRuleSource s JOIN SemanticRule r ON r.RuleId = s.RuleId
GO
CREATE TABLE SemanticPatternPK (PatternHigh int NOT NULL, PatternLow int NOT NULL, PRIMARY KEY (PatternHigh, PatternLow))
GO
-- Drops the priority pairs of patterns that are gone
CREATE PROCEDURE ReCalculate
AS
DELETE FROM SemanticPatternPK WHERE PatternHigh NOT IN (SELECT PatternId FROM SemanticPattern) OR PatternLow NOT IN (SELECT PatternId FROM SemanticPattern)
GO
CREATE TABLE [ChineseTreebank].[SemanticPatternFrameSource] (PatternId int NOT NULL, SourceId int NOT NULL, FrameIndex nchar(20) NOT NULL, TreePath nchar(100) NULL)
GO
CREATE TABLE [ChineseTreebank].[SemanticPatternRefine] (
    OriginalPatternLeft nchar(100) NOT NULL,
    OriginalPatternRight nchar(100) NOT NULL,
    RefinedPatternLeft nchar(100) NOT NULL,
    RefinedPatternRight nchar(100) NOT NULL,
    PRIMARY KEY (OriginalPatternLeft, OriginalPatternRight, RefinedPatternLeft, RefinedPatternRight))
GO
CREATE TABLE [ChineseTreebank].[SemanticPatternSplit] (LongPatternId int NOT NULL, Split nchar(200) NOT NULL)
GO
CREATE TABLE [ChineseTreebank].[PatternDependency] (HighPatternId int NOT NULL, LowPatternId int NOT NULL, Role int NOT NULL, LabelSequence nchar(100) NULL)
GO
-- How often a pattern stands in a role of another, and that share of all its dependencies
CREATE VIEW [ChineseTreebank].[PatternDependencyCountView] AS
SELECT d.HighPatternId, d.LowPatternId, d.Role, d.LabelSequence,
    COUNT(*) * 1.0 / (SELECT COUNT(*) FROM [ChineseTreebank].[PatternDependency] a WHERE a.HighPatternId = d.HighPatternId AND a.Role = d.Role) AS Possibility
FROM [ChineseTreebank].[PatternDependency] d GROUP BY d.HighPatternId, d.LowPatternId, d.Role, d.LabelSequence
GO
CREATE TABLE [ChineseTreebank].[PatternConflict] (WinPatternId int NOT NULL, WinRole int NOT NULL, LostPatternId int NOT NULL, LostRole int NOT NULL)
GO
-- Conflicts counted per pair; Reverse is set when the opposite outcome was seen too
CREATE VIEW [ChineseTreebank].[PatternConflictCountReverseView] AS
SELECT COUNT(*) AS Count, c.WinPatternId, c.WinRole, c.LostPatternId, c.LostRole,
    (SELECT MAX(1) FROM [ChineseTreebank].[PatternConflict] r WHERE r.WinPatternId = c.LostPatternId AND r.LostPatternId = c.WinPatternId) AS Reverse
FROM [ChineseTreebank].[PatternConflict] c GROUP BY c.WinPatternId, c.WinRole, c.LostPatternId, c.LostRole
GO
-- The treebank's dictionary (the Treebank set's, CoWords with the architecture ChineseTreebank):
-- each word once under its tag (Conception), with the ontology node it names
CREATE TABLE [ChineseTreebank].[Words] (Character nchar(1) NULL, Word nchar(50) NOT NULL, Conception nchar(20) NOT NULL, TypeId nchar(10) NULL, Example nvarchar(200) NULL,
    Frequency int NULL, Priority int NULL, NodeId int NULL, PRIMARY KEY (Word, Conception))
GO
CREATE VIEW [ChineseTreebank].[WordsView] AS
SELECT w.Character, w.Word, w.Conception, w.TypeId, w.Example, w.Frequency, w.Priority, w.NodeId, t.WordType FROM [ChineseTreebank].[Words] w LEFT JOIN WordType t ON t.TypeId = w.TypeId
GO
CREATE PROCEDURE [ChineseTreebank].[InsertWord] @Word nchar(50), @Conception nchar(20), @WordType nchar(10), @Example nchar(200), @Frequency int, @NewPriority int
AS
INSERT INTO [ChineseTreebank].[Words] (Character, Word, Conception, TypeId, Example, Frequency, Priority)
VALUES (SUBSTRING(@Word, 1, 1), @Word, @Conception, @WordType, @Example, @Frequency, @NewPriority)
GO
CREATE PROCEDURE [ChineseTreebank].[ModifyWord] @Word nchar(50), @OriginalConception nchar(20), @Conception nchar(20), @Example nchar(200), @NewType nchar(10), @NewFrequency int, @NewPriority int
AS
UPDATE [ChineseTreebank].[Words] SET Conception = @Conception, Example = @Example, TypeId = @NewType, Frequency = @NewFrequency, Priority = @NewPriority
WHERE Word = @Word AND Conception = @OriginalConception
GO
CREATE PROCEDURE [ChineseTreebank].[DeleteWord] @Word nchar(50), @Conception nchar(20)
AS
DELETE FROM [ChineseTreebank].[Words] WHERE Word = @Word AND Conception = @Conception
GO
CREATE TABLE [ChineseTreebank].[NamedEntity] (InstanceId bigint NOT NULL PRIMARY KEY, Text text NULL, Entity text NULL)
GO
CREATE TABLE [ChineseTreebank].[CTBSentenceSource] (SentenceId int NOT NULL PRIMARY KEY, CTBArticleId int NOT NULL)
GO
CREATE VIEW SentenceView AS
SELECT s.SentenceId, s.Sentence, s.SourceId, s.SemanticTree, s.WordsSegment, s.SegmentPattern, s.RevisedTree, s.ComputedTree, u.Success, u.ResultTree, u.ProcessTime,
    s.WordsNumber, u.CorrectSegmentNumber, u.CorrectWordTypeNumber, s.FENSALIXConsistant, s.Consistant, s.Enable, s.ICTCCCCCorrect, s.ICTCWordsNumber,
    u.Correct AS UNLUCorrect, s.PCFGSuccess, s.PCFGCorrect, s.TELRARATree, s.Clinched, s.Caliber, c.CTBArticleId
FROM Sentence s LEFT JOIN UNLUResult u ON u.SentenceId = s.SentenceId LEFT JOIN [ChineseTreebank].[CTBSentenceSource] c ON c.SentenceId = s.SentenceId
GO

-- Patterns of semantic networks
CREATE TABLE [Pattern].[SNPattern] (SNPatternId int IDENTITY(1,1) PRIMARY KEY, Label nchar(50) NOT NULL, Text nchar(200) NULL)
GO
CREATE TABLE [Pattern].[PatternNode] (NodeId int IDENTITY(1,1) PRIMARY KEY, PatternId int NOT NULL REFERENCES [Pattern].[SNPattern] (SNPatternId), Conception nchar(20) NOT NULL, Text nchar(20) NULL)
GO
CREATE TABLE [Pattern].[PatternEdge] (PatternId int NOT NULL REFERENCES [Pattern].[SNPattern] (SNPatternId), OutId int NOT NULL, InId int NOT NULL, Relation nchar(20) NULL, RelationId int NULL)
GO

-- The ontology Knowledge: nodes and edges of its graph, and which sources brought them
CREATE TABLE [Knowledge].[Nodes] (NodeId int IDENTITY(1,1) PRIMARY KEY, SourceId int NOT NULL, Conception nchar(20) NOT NULL, Text nchar(20) NULL, IsAccepted bit NOT NULL, IsWord bit NULL)
GO
CREATE TABLE [Knowledge].[Edges] (EdgeId int IDENTITY(1,1) PRIMARY KEY, SourceId int NOT NULL, OutId int NOT NULL, InId int NOT NULL, RelationId int NOT NULL, IsAccepted bit NOT NULL)
GO
CREATE TABLE [Knowledge].[NodeSource] (NodeId int NOT NULL, SourceId int NOT NULL, WordsId int NULL, InDate datetime NULL, IsRejected bit NOT NULL, PRIMARY KEY (NodeId, SourceId))
GO
CREATE TABLE [Knowledge].[EdgeSource] (EdgeId int NOT NULL, SourceId int NOT NULL, WordsId int NULL, InDate datetime NULL, IsRejected bit NOT NULL, PRIMARY KEY (EdgeId, SourceId))
GO
CREATE TABLE [Knowledge].[SemanticNetwork] (Outgoing nchar(20) NOT NULL, Incoming nchar(20) NOT NULL, Relation nchar(20) NOT NULL)
GO
-- An edge is visible to a source when it is accepted, came from that source, or that source recorded it without rejecting it
CREATE PROCEDURE [Knowledge].[IsEdgeVisible] @EdgeId int, @SourceId int, @Visible bit OUTPUT
AS
BEGIN
    SET @Visible = 0
    IF EXISTS (SELECT * FROM [Knowledge].[Edges] WHERE EdgeId = @EdgeId AND (IsAccepted = 1 OR SourceId = @SourceId))
        SET @Visible = 1
    IF EXISTS (SELECT * FROM [Knowledge].[EdgeSource] WHERE EdgeId = @EdgeId AND SourceId = @SourceId AND IsRejected = 0)
        SET @Visible = 1
END
GO

-- The ontology Cilin: nodes and edges of its graph, and which sources brought them
CREATE TABLE [Cilin].[Nodes] (NodeId int IDENTITY(1,1) PRIMARY KEY, SourceId int NOT NULL, Conception nchar(20) NOT NULL, Text nchar(20) NULL, IsAccepted bit NOT NULL, IsWord bit NULL)
GO
CREATE TABLE [Cilin].[Edges] (EdgeId int IDENTITY(1,1) PRIMARY KEY, SourceId int NOT NULL, OutId int NOT NULL, InId int NOT NULL, RelationId int NOT NULL, IsAccepted bit NOT NULL)
GO
CREATE TABLE [Cilin].[NodeSource] (NodeId int NOT NULL, SourceId int NOT NULL, WordsId int NULL, InDate datetime NULL, IsRejected bit NOT NULL, PRIMARY KEY (NodeId, SourceId))
GO
CREATE TABLE [Cilin].[EdgeSource] (EdgeId int NOT NULL, SourceId int NOT NULL, WordsId int NULL, InDate datetime NULL, IsRejected bit NOT NULL, PRIMARY KEY (EdgeId, SourceId))
GO
CREATE TABLE [Cilin].[SemanticNetwork] (Outgoing nchar(20) NOT NULL, Incoming nchar(20) NOT NULL, Relation nchar(20) NOT NULL)
GO
-- An edge is visible to a source when it is accepted, came from that source, or that source recorded it without rejecting it
CREATE PROCEDURE [Cilin].[IsEdgeVisible] @EdgeId int, @SourceId int, @Visible bit OUTPUT
AS
BEGIN
    SET @Visible = 0
    IF EXISTS (SELECT * FROM [Cilin].[Edges] WHERE EdgeId = @EdgeId AND (IsAccepted = 1 OR SourceId = @SourceId))
        SET @Visible = 1
    IF EXISTS (SELECT * FROM [Cilin].[EdgeSource] WHERE EdgeId = @EdgeId AND SourceId = @SourceId AND IsRejected = 0)
        SET @Visible = 1
END
GO

-- The ontology ChineseTreebank: nodes and edges of its graph, and which sources brought them
CREATE TABLE [ChineseTreebank].[Nodes] (NodeId int IDENTITY(1,1) PRIMARY KEY, SourceId int NOT NULL, Conception nchar(20) NOT NULL, Text nchar(20) NULL, IsAccepted bit NOT NULL, IsWord bit NULL)
GO
CREATE TABLE [ChineseTreebank].[Edges] (EdgeId int IDENTITY(1,1) PRIMARY KEY, SourceId int NOT NULL, OutId int NOT NULL, InId int NOT NULL, RelationId int NOT NULL, IsAccepted bit NOT NULL)
GO
CREATE TABLE [ChineseTreebank].[NodeSource] (NodeId int NOT NULL, SourceId int NOT NULL, WordsId int NULL, InDate datetime NULL, IsRejected bit NOT NULL, PRIMARY KEY (NodeId, SourceId))
GO
CREATE TABLE [ChineseTreebank].[EdgeSource] (EdgeId int NOT NULL, SourceId int NOT NULL, WordsId int NULL, InDate datetime NULL, IsRejected bit NOT NULL, PRIMARY KEY (EdgeId, SourceId))
GO
CREATE TABLE [ChineseTreebank].[SemanticNetwork] (Outgoing nchar(20) NOT NULL, Incoming nchar(20) NOT NULL, Relation nchar(20) NOT NULL)
GO
-- An edge is visible to a source when it is accepted, came from that source, or that source recorded it without rejecting it
CREATE PROCEDURE [ChineseTreebank].[IsEdgeVisible] @EdgeId int, @SourceId int, @Visible bit OUTPUT
AS
BEGIN
    SET @Visible = 0
    IF EXISTS (SELECT * FROM [ChineseTreebank].[Edges] WHERE EdgeId = @EdgeId AND (IsAccepted = 1 OR SourceId = @SourceId))
        SET @Visible = 1
    IF EXISTS (SELECT * FROM [ChineseTreebank].[EdgeSource] WHERE EdgeId = @EdgeId AND SourceId = @SourceId AND IsRejected = 0)
        SET @Visible = 1
END
GO

-- The ontology Pyramid: nodes and edges of its graph, and which sources brought them
CREATE TABLE [Pyramid].[Nodes] (NodeId int IDENTITY(1,1) PRIMARY KEY, SourceId int NOT NULL, Conception nchar(20) NOT NULL, Text nchar(20) NULL, IsAccepted bit NOT NULL, IsWord bit NULL)
GO
CREATE TABLE [Pyramid].[Edges] (EdgeId int IDENTITY(1,1) PRIMARY KEY, SourceId int NOT NULL, OutId int NOT NULL, InId int NOT NULL, RelationId int NOT NULL, IsAccepted bit NOT NULL)
GO
CREATE TABLE [Pyramid].[NodeSource] (NodeId int NOT NULL, SourceId int NOT NULL, WordsId int NULL, InDate datetime NULL, IsRejected bit NOT NULL, PRIMARY KEY (NodeId, SourceId))
GO
CREATE TABLE [Pyramid].[EdgeSource] (EdgeId int NOT NULL, SourceId int NOT NULL, WordsId int NULL, InDate datetime NULL, IsRejected bit NOT NULL, PRIMARY KEY (EdgeId, SourceId))
GO
CREATE TABLE [Pyramid].[SemanticNetwork] (Outgoing nchar(20) NOT NULL, Incoming nchar(20) NOT NULL, Relation nchar(20) NOT NULL)
GO
-- An edge is visible to a source when it is accepted, came from that source, or that source recorded it without rejecting it
CREATE PROCEDURE [Pyramid].[IsEdgeVisible] @EdgeId int, @SourceId int, @Visible bit OUTPUT
AS
BEGIN
    SET @Visible = 0
    IF EXISTS (SELECT * FROM [Pyramid].[Edges] WHERE EdgeId = @EdgeId AND (IsAccepted = 1 OR SourceId = @SourceId))
        SET @Visible = 1
    IF EXISTS (SELECT * FROM [Pyramid].[EdgeSource] WHERE EdgeId = @EdgeId AND SourceId = @SourceId AND IsRejected = 0)
        SET @Visible = 1
END
GO

-- The ontology 语句分析: nodes and edges of its graph, and which sources brought them
CREATE TABLE [语句分析].[Nodes] (NodeId int IDENTITY(1,1) PRIMARY KEY, SourceId int NOT NULL, Conception nchar(20) NOT NULL, Text nchar(20) NULL, IsAccepted bit NOT NULL, IsWord bit NULL)
GO
CREATE TABLE [语句分析].[Edges] (EdgeId int IDENTITY(1,1) PRIMARY KEY, SourceId int NOT NULL, OutId int NOT NULL, InId int NOT NULL, RelationId int NOT NULL, IsAccepted bit NOT NULL)
GO
CREATE TABLE [语句分析].[NodeSource] (NodeId int NOT NULL, SourceId int NOT NULL, WordsId int NULL, InDate datetime NULL, IsRejected bit NOT NULL, PRIMARY KEY (NodeId, SourceId))
GO
CREATE TABLE [语句分析].[EdgeSource] (EdgeId int NOT NULL, SourceId int NOT NULL, WordsId int NULL, InDate datetime NULL, IsRejected bit NOT NULL, PRIMARY KEY (EdgeId, SourceId))
GO
CREATE TABLE [语句分析].[SemanticNetwork] (Outgoing nchar(20) NOT NULL, Incoming nchar(20) NOT NULL, Relation nchar(20) NOT NULL)
GO
-- An edge is visible to a source when it is accepted, came from that source, or that source recorded it without rejecting it
CREATE PROCEDURE [语句分析].[IsEdgeVisible] @EdgeId int, @SourceId int, @Visible bit OUTPUT
AS
BEGIN
    SET @Visible = 0
    IF EXISTS (SELECT * FROM [语句分析].[Edges] WHERE EdgeId = @EdgeId AND (IsAccepted = 1 OR SourceId = @SourceId))
        SET @Visible = 1
    IF EXISTS (SELECT * FROM [语句分析].[EdgeSource] WHERE EdgeId = @EdgeId AND SourceId = @SourceId AND IsRejected = 0)
        SET @Visible = 1
END
GO

-- The nodes that the program resolves by name in every ontology (Graph.ResolveSpecialNodes,
-- Context.ResolveRelationNodes): the root, the is-kind-of relation, the wildcard and the relation
-- nodes, and the categories that the corpus and learning code (CTB's tag map, CorpusTransform,
-- CorpusLearner, EntityRecognizer) resolves by name; Parent is the node each is a kind of. [概念]
-- comes first: a load attaches every later node without a parent to it.
CREATE TABLE OntologySeed (SeedId int IDENTITY(1,1) PRIMARY KEY, Conception nchar(20) NOT NULL, Parent nchar(20) NULL)
GO
INSERT INTO OntologySeed (Conception, Parent) VALUES ('[概念]', NULL), ('是一种', '[关系]'), ('什么', '[概念]'), ('[关系]', '[概念]'), ('相反', '[关系]'), ('等同', '[关系]'), ('对称', '[关系]'), ('属性', '[关系]'), ('传递性', '[概念]'), ('[精细]', '[关系]'), ('[继承]', '[关系]'), ('[实例模式]', '[关系]'), ('[共现]', '[关系]'), ('[抑制]', '[关系]'), ('[消歧]', '[关系]'), ('[CTB类型标记]', '[概念]'), ('[事物]', '[概念]'), ('[行为]', '[概念]'), ('[属性]', '[概念]'), ('[指代]', '[概念]'), ('[时间]', '[概念]'), ('[空间]', '[事物]'), ('[空间词]', '[概念]'), ('[标点]', '[概念]'), ('[数词]', '[概念]'), ('[数字]', '[概念]'), ('[序数]', '[概念]'), ('数量单位', '[概念]'), ('[范围]', '[概念]'), ('[连词]', '[概念]'), ('[介词]', '[概念]'), ('[时态助词]', '[概念]'), ('[助词]', '[概念]'), ('的', '[助词]'), ('得', '[助词]'), ('地', '[助词]'), ('等等', '[助词]'), ('[被动介词]', '[介词]'), ('被', '[被动介词]'), ('人', '[事物]'), ('[人]', '人'), ('[人名]', '[人]'), ('组织机构', '[事物]')
GO
INSERT INTO [Knowledge].[Nodes] (SourceId, Conception, IsAccepted, IsWord) SELECT 0, Conception, 1, 0 FROM OntologySeed ORDER BY SeedId
GO
INSERT INTO [Knowledge].[Edges] (SourceId, OutId, InId, RelationId, IsAccepted) SELECT 0, o.NodeId, i.NodeId, r.NodeId, 1 FROM OntologySeed s JOIN [Knowledge].[Nodes] o ON o.Conception = s.Conception JOIN [Knowledge].[Nodes] i ON i.Conception = s.Parent JOIN [Knowledge].[Nodes] r ON r.Conception = '是一种' ORDER BY s.SeedId
GO
INSERT INTO [Cilin].[Nodes] (SourceId, Conception, IsAccepted, IsWord) SELECT 0, Conception, 1, 0 FROM OntologySeed ORDER BY SeedId
GO
INSERT INTO [Cilin].[Edges] (SourceId, OutId, InId, RelationId, IsAccepted) SELECT 0, o.NodeId, i.NodeId, r.NodeId, 1 FROM OntologySeed s JOIN [Cilin].[Nodes] o ON o.Conception = s.Conception JOIN [Cilin].[Nodes] i ON i.Conception = s.Parent JOIN [Cilin].[Nodes] r ON r.Conception = '是一种' ORDER BY s.SeedId
GO
INSERT INTO [ChineseTreebank].[Nodes] (SourceId, Conception, IsAccepted, IsWord) SELECT 0, Conception, 1, 0 FROM OntologySeed ORDER BY SeedId
GO
INSERT INTO [ChineseTreebank].[Edges] (SourceId, OutId, InId, RelationId, IsAccepted) SELECT 0, o.NodeId, i.NodeId, r.NodeId, 1 FROM OntologySeed s JOIN [ChineseTreebank].[Nodes] o ON o.Conception = s.Conception JOIN [ChineseTreebank].[Nodes] i ON i.Conception = s.Parent JOIN [ChineseTreebank].[Nodes] r ON r.Conception = '是一种' ORDER BY s.SeedId
GO
INSERT INTO [Pyramid].[Nodes] (SourceId, Conception, IsAccepted, IsWord) SELECT 0, Conception, 1, 0 FROM OntologySeed ORDER BY SeedId
GO
INSERT INTO [Pyramid].[Edges] (SourceId, OutId, InId, RelationId, IsAccepted) SELECT 0, o.NodeId, i.NodeId, r.NodeId, 1 FROM OntologySeed s JOIN [Pyramid].[Nodes] o ON o.Conception = s.Conception JOIN [Pyramid].[Nodes] i ON i.Conception = s.Parent JOIN [Pyramid].[Nodes] r ON r.Conception = '是一种' ORDER BY s.SeedId
GO
INSERT INTO [语句分析].[Nodes] (SourceId, Conception, IsAccepted, IsWord) SELECT 0, Conception, 1, 0 FROM OntologySeed ORDER BY SeedId
GO
INSERT INTO [语句分析].[Edges] (SourceId, OutId, InId, RelationId, IsAccepted) SELECT 0, o.NodeId, i.NodeId, r.NodeId, 1 FROM OntologySeed s JOIN [语句分析].[Nodes] o ON o.Conception = s.Conception JOIN [语句分析].[Nodes] i ON i.Conception = s.Parent JOIN [语句分析].[Nodes] r ON r.Conception = '是一种' ORDER BY s.SeedId
GO
