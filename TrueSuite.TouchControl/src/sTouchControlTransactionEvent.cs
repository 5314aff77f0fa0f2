/*
 * Carries one touch transaction's identification result and finger ID; ToString renders them as
 * "result : ID".
 */
namespace TrueSuite.TouchControl
{    
    #region New Structure

    public struct sTouchControlTransactionEvent
    {
        public eTouchControlTransactionIdentifiedResult TransactionResult;
        public int FingerID;
        public override string ToString()
        {
            return TransactionResult.ToString() + " : " + FingerID;
        }
    }

    #endregion
}
