/*
 * Unit tests for the BusinessLayers helpers that need no network: text chunking and culture
 * lookup, reading .txt, .pdf and .docx through the helper picked by extension, MD5 hashing,
 * range-collection events, the grid comparer and the antiplagiarism thread's enable/wait switch.
 * Input files are generated in the temp folder with PdfPig and the Open XML SDK.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BusinessLayer;
using BusinessLayers.Antiplagiarism;
using BusinessLayers.Collections;
using BusinessLayers.Comparers;
using BusinessLayers.Enums;
using BusinessLayers.Helpers;
using BusinessLayers.Logic;
using BusinessLayers.Models;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace BusinessLayers.Tests
{
    public class LogicTests
    {
        /// <summary>
        /// Only builds a unique path and creates nothing, so callers decide whether the file
        /// exists; the files written here are not removed afterwards.
        /// </summary>
        internal static string TempFile(string extension) => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);

        [Fact]
        public void TextIsSplitIntoWordAlignedChunks()
        {
            const string text = "alpha beta gamma delta epsilon zeta";
            // Traced: the chunks start at 0, 16 and 30 with lengths 16, 14 and 5, so the last
            // covers indices 30 to 34, and its End, 34, is the index of its last character, not
            // one past it.
            var chunks = Extensions.SplitSentence(text, ' ', 10);

            // Each cut moves forward to the next space; the chunk after a cut begins at that space.
            Assert.Equal(new[] { "alpha beta gamma", " delta epsilon", " zeta" }, chunks.Select(c => text.Substring(c.Start, c.Length)));
            Assert.Equal(16, chunks[0].Length);
            Assert.Equal(text.Length - 1, chunks.Last().End);
            Assert.Single(Extensions.SplitSentence("short", ' ', 10));

            // The Polish letters must match across case, while passing StringComparison.Ordinal
            // makes the check case-sensitive, so "B" is not found in "abc".
            Assert.True("Zażółć GĘŚLĄ jaźń".CaseInsensitiveContains("gęślą"));
            Assert.False("abc".CaseInsensitiveContains("B", StringComparison.Ordinal));
            Assert.Equal("pl-PL", Extensions.TryGetCultureInfo("pl-PL").Name);
            Assert.Null(Extensions.TryGetCultureInfo("no-such-culture-xx"));
        }

        [Fact]
        public void TxtPdfAndDocxFilesAreReadThroughTheirHelpers()
        {
            var helpers = new ExtensionHelper();
            // Code page 28592 is ISO-8859-2; the Polish letters come back intact only if the
            // helper decodes with the encoding set on the FileModel.
            var latin2 = Encoding.GetEncoding(28592);

            var txt = TempFile(".txt");
            File.WriteAllText(txt, "Zażółć gęślą jaźń", latin2);
            Assert.Equal("Zażółć gęślą jaźń", helpers.GetFileHelper(new FileModel { Path = txt, Encoding = latin2 }).GetTextFromFile(txt));

            var pdf = TempFile(".PDF");
            var builder = new PdfDocumentBuilder();
            var page = builder.AddPage(595, 842);
            // An A4 page in points with one line of Helvetica; Contains is used below because the
            // extracted text may hold more than this line.
            page.AddText("Photosynthesis needs sunlight.", 12, new UglyToad.PdfPig.Core.PdfPoint(50, 700), builder.AddStandard14Font(Standard14Font.Helvetica));
            File.WriteAllBytes(pdf, builder.Build());
            Assert.Equal(ExtensionEnum.PDF, helpers.GetExtension(pdf));
            Assert.Contains("Photosynthesis needs sunlight.", helpers.GetFileHelper(new FileModel { Path = pdf }).GetTextFromFile(pdf));

            var docx = TempFile(".docx");
            using (var document = WordprocessingDocument.Create(docx, WordprocessingDocumentType.Document))
            {
                // The table between the two paragraphs makes the expected text below show that
                // table contents are skipped and that each body paragraph ends in "\n".
                document.AddMainDocumentPart().Document = new Document(new Body(
                    new Paragraph(new Run(new Text("First paragraph."))),
                    new Table(new TableRow(new TableCell(new Paragraph(new Run(new Text("In a table.")))))),
                    new Paragraph(new Run(new Text("Second paragraph.")))));
            }
            Assert.Equal("First paragraph.\nSecond paragraph.\n", helpers.GetFileHelper(new FileModel { Path = docx }).GetTextFromFile(docx));

            Assert.Equal(ExtensionEnum.NONE, helpers.GetExtension("notes.odt"));
            Assert.Equal(ExtensionEnum.NONE, helpers.GetExtension("README"));
            Assert.Null(helpers.GetFileHelper(new FileModel { Path = "notes.odt" }));

            // A .docx that another program holds open is read and left as it was; a missing one throws.
            var bytes = File.ReadAllBytes(docx);
            // This stream lets others read but not write, so the helper has to open the file
            // read-only; the byte comparison afterwards shows nothing was written back.
            using (new FileStream(docx, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.Equal("First paragraph.\nSecond paragraph.\n", new DocxHelper().GetTextFromFile(docx));
            }
            Assert.Equal(bytes, File.ReadAllBytes(docx));
            Assert.Throws<FileNotFoundException>(() => new DocxHelper().GetTextFromFile(TempFile(".docx")));
        }

        [Fact]
        public void Md5IsUppercaseHexOfTheUtf8Text()
        {
            var hash = new Hash();
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", hash.CalculateMd5("abc"));
            // An ASCII or single-byte encoding could turn both "ż" and "ó" into "?" and make these
            // hashes equal; different hashes show the letters reach the hash as distinct bytes.
            Assert.NotEqual(hash.CalculateMd5("za??"), hash.CalculateMd5("zażó"));
        }

        [Fact]
        public void RangeChangesRaiseOneResetAndRemovingByMatchRaisesNone()
        {
            var collection = new ObservableRangeCollection<int>(new[] { 1, 2 });
            var events = new List<NotifyCollectionChangedAction>();
            collection.CollectionChanged += (sender, e) => events.Add(e.Action);

            // Trace: [1,2] becomes [1,2,3,4,5], removing {1,9} gives [2,3,4,5] with the absent 9
            // ignored, and the even-number predicate leaves [3,5] without raising an event.
            collection.AddRange(new[] { 3, 4, 5 });
            collection.RemoveRange(new[] { 1, 9 });
            collection.Remove(i => i % 2 == 0);
            Assert.Equal(new[] { 3, 5 }, collection);
            collection.FireChange();
            // FireChange, ReplaceRange and Replace add three Resets to the two from AddRange and
            // RemoveRange, giving the five expected below.
            collection.ReplaceRange(new[] { 7, 8 });
            collection.Replace(6);

            Assert.Equal(new[] { 6 }, collection);
            Assert.Equal(Enumerable.Repeat(NotifyCollectionChangedAction.Reset, 5), events);
            Assert.Throws<ArgumentNullException>(() => collection.AddRange(null));
        }

        [Fact]
        public void TheGridComparerSortsBothWays()
        {
            var values = new object[] { "b", 3, "a", 10 };

            // Numbers and strings are compared together: ascending puts 10 before 3, the order
            // their text would take, and digits before letters; descending is the exact reverse.
            Array.Sort(values, new ComparerDefaultGrid(ListSortDirection.Ascending));
            Assert.Equal(new object[] { 10, 3, "a", "b" }, values);

            Array.Sort(values, new ComparerDefaultGrid(ListSortDirection.Descending));
            Assert.Equal(new object[] { "b", "a", 3, 10 }, values);
        }

        [Fact]
        public async Task AWaitingThreadGoesOnOnceEnabled()
        {
            var thread = new AntiplagiarismThread();
            Assert.True(thread.IsDisabled());
            thread.Enabled();
            thread.Enabled();
            Assert.True(thread.IsEnabled());
            thread.Disabled();
            Assert.True(thread.IsDisabled());

            // The wait starts while disabled; the 100 ms pause gives it time to finish wrongly
            // before checking it is still pending.
            var waiting = thread.WaitUntilEnabledThread();
            await Task.Delay(100);
            Assert.False(waiting.IsCompleted);
            thread.Enabled();
            // Enabling must release the waiter; the 5 s delay only bounds the test, and Same shows
            // the wait finished first.
            Assert.Same(waiting, await Task.WhenAny(waiting, Task.Delay(5000)));
        }
    }
}
