using AutoMapper;
using System;

namespace BriviTec.Mobile.Services.Interfaces
{
    /// <summary>
    /// Service for auto mapping the models
    /// </summary>
    public interface IAutoMapperService
    {
        /// <summary>
        /// Maps a new <see cref="TDestination"/> instance from the <see cref="source" /> to the <see cref="TDestination"/> instance
        /// </summary>
        /// <typeparam name="TDestination">destination result instance</typeparam>
        /// <param name="source">source instance</param>
        /// <returns>destination result instance</returns>
        TDestination Map<TDestination>(object source);

        /// <summary>
        /// Maps a new <see cref="TDestination"/> instance from the <see cref="source" /> of <see cref="TSource"/> instance
        /// </summary>
        /// <typeparam name="TSource">source instance type</typeparam>
        /// <typeparam name="TDestination">destination result instance</typeparam>
        /// <param name="source">source instance</param>
        /// <returns>destination result instance</returns>
        TDestination Map<TSource, TDestination>(TSource source);       

        /// <summary>
        /// Maps the <see cref="source" /> onto an existing <see cref="TDestination"/> instance
        /// </summary>
        /// <typeparam name="TSource">source instance type</typeparam>
        /// <typeparam name="TDestination">destination instance type</typeparam>
        /// <param name="source">source instance</param>
        /// <param name="destination">destination instance</param>
        /// <returns>destination result instance</returns>
        TDestination Map<TSource, TDestination>(TSource source, TDestination destination);

        /// <summary>
        /// Maps the <see cref="source" /> onto an existing <see cref="TDestination"/> instance with mapping options
        /// </summary>
        /// <typeparam name="TSource">source instance type</typeparam>
        /// <typeparam name="TDestination">destination instance type</typeparam>
        /// <param name="source">source instance</param>
        /// <param name="destination">destination instance</param>
        /// <param name="opts">mapping options</param>
        /// <returns>destination result instance</returns>
        TDestination Map<TSource, TDestination>(TSource source, TDestination destination, Action<IMappingOperationOptions<TSource, TDestination>> opts);
    }
}
