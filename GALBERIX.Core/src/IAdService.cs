/*
 * Passes a user id to the platform's ad back end.
 */
using System;

namespace GALBERIX.Core
{
    public interface IAdService
    {
        void SetUserId(Guid userId);
    }
}
