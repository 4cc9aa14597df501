/*
 * Minimal user entity with a display name, plus its generic repository.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.XTime.CMS.User;

public class Users : Entity<Guid>
{
    public string Name { get; set; }
}

public interface IUsersRepository : IRepository<Users, Guid>
{
}
