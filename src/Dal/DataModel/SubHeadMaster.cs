/*
 * Sub-head row pairing a numeric ID with its code text.
 */
namespace Application.Dal.DataModel
{
    public class SubHeadMaster
    {
        public int ID { get; set; }
        public string SubHeadCode { get; set; }
    }
}
