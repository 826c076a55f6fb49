/*
 * Writes the file's characteristic count as the key, a space, then the count, with no
 * characteristic number.
 */
namespace UI.BusinessLogic.Models.QDAS
{
    public class TotalCharacteristicsInFile : KFieldValue<int>
    {
        public TotalCharacteristicsInFile(int numOfCharacteristics) : base(KField.TotalCharacteristicsInFile, numOfCharacteristics)
        { }

        public override string KString => $"{KKey} {Value}";
    }
}
