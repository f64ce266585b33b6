/*
 * Checks, without any form, that a handler hooked to ChangeCompany's before-original event gets
 * the three arguments passed to Invoke, and that GetBatchSelectionQuery builds its batch query
 * from the routine's operator and batch number. The class runs in the GP collection, with the
 * session that the fixture logs in.
 */
using lanleRa.SmartPost2016;
using Microsoft.Dexterity.Applications.SmartPostDictionary;
using Dictionary = Microsoft.Dexterity.Applications.SmartPost;
using Xunit;

namespace SmartPost.Tests
{
    /// <summary>
    /// The add-in reaches its own dictionary (in the GP collection: ChangeCompany switches the
    /// session's company) through the 001 wrapper, and builds its batch
    /// queries without a database.
    /// </summary>
    [Collection("GP")]
    public class WrapperTests
    {
        [Fact]
        public void ChangeCompanyReachesAHandlerAttachedBeforeTheOriginal()
        {
            // The captured values start at defaults, so the assertions show whether the handler
            // ran.
            short companyId = 0;
            string interId = null, name = null;
            ChangeCompanyProcedure.InvokeEventHandler handler =
                (sender, e) => { companyId = e.inParam1; interId = e.inParam2; name = e.inParam3; };
            Dictionary.Procedures.ChangeCompany.InvokeBeforeOriginal += handler;
            try
            {
                Dictionary.Procedures.ChangeCompany.Invoke((short)-1, "TWO", "Lesson Company");
            }
            finally
            {
                // Detached in the finally so later calls to ChangeCompany no longer write these
                // locals.
                Dictionary.Procedures.ChangeCompany.InvokeBeforeOriginal -= handler;
            }
            Assert.Equal(-1, companyId);
            Assert.Equal("TWO", interId);
            Assert.Equal("Lesson Company", name);
        }

        [Fact]
        public void BatchSelectionQueryFollowsTheOperatorAndEscapesTheNumber()
        {
            var routine = new PostingRoutine
            {
                BatchNumber = "O'NEIL",
                Operator = PostingRoutine.Operators.BeginsWith,
                PostingSetupBase = new FinancialPosting { BatchSource = FinancialPosting.FinancialBatchSources.GeneralEntry }
            };
            // The source table name comes from the posting setup, so the expected text follows it.
            string source = routine.PostingSetupBase.GetBatchSourceTableName();
            // BeginsWith becomes LIKE with % appended, and the quote in the number is doubled.
            Assert.Equal("Select * from SY00500 where NUMOFTRX > 0 and BCHSTTUS = 0 and MKDTOPST = 0 and BCHSOURC = '" + source + "' and BACHNUMB like 'O''NEIL%'", routine.GetBatchSelectionQuery());
            routine.Operator = PostingRoutine.Operators.SmallerEqual;
            // SmallerEqual becomes <= against the escaped number.
            Assert.EndsWith(" and BACHNUMB <= 'O''NEIL'", routine.GetBatchSelectionQuery());
        }
    }
}
