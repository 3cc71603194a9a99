/*
 * Immutable result of one startup check, identified by Id and carrying its status, with an
 * editable description.
 */
namespace Brimerel.MIP.Platform.Domain
{
    public class StartupCheckItem
    {
        public StartupCheckItem(int id, CheckStatus status)
        {
            Id = id;
            Status = status;
        }

        public int Id { get; private set; }

        public CheckStatus Status { get; private set; }

        public string Description { get; set; }
    }
}
