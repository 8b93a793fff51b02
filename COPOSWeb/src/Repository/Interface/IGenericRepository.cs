/*
 * A basic create, read, update and delete contract for any reference-type entity, addressed by an
 * int id; Delete returns a bool.
 */
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Interface
{
    public interface IGenericRepository<TEntity> where TEntity : class
    {
        TEntity Create(TEntity entity);
        TEntity Update(TEntity entity);
        bool Delete(int Id);
        TEntity GetSingle(int Id);
        List<TEntity> GetList();
    }
}
