/*
 * Wraps AutoMapper's static Mapper behind an injectable interface. Each overload passes its
 * arguments straight through to the matching static call, so the static mapper must already be
 * configured before any of these is used.
 */
using System;
using AutoMapper;
using BriviTec.Mobile.Services.Interfaces;

namespace BriviTec.Mobile.Services
{
    public class AutoMapperService : IAutoMapperService
    {
        public TDestination Map<TDestination>(object source)
        {
            return Mapper.Map<TDestination>(source);
        }

        public TDestination Map<TSource, TDestination>(TSource source)
        {
            return Mapper.Map<TSource, TDestination>(source);
        }

        /// <summary>
        /// Maps onto the existing destination object and returns it, instead of creating a new
        /// instance.
        /// </summary>
        public TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            return Mapper.Map<TSource, TDestination>(source, destination);
        }

        public TDestination Map<TSource, TDestination>(TSource source, TDestination destination, Action<IMappingOperationOptions<TSource, TDestination>> opts)
        {
            return Mapper.Map<TSource, TDestination>(source, destination, opts);
        }
    }
}
