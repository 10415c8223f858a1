/*
 * Initializes AutoMapper's static mapper with one profile; run it before any static mapping.
 */
using AutoMapper;

namespace BriviTec.Mobile.Mappers
{
    public class AutoMapperConfiguration
    {
        public static void Configure()
        {
            Mapper.Initialize(x => { x.AddProfile<ViewModelToDataTransferObjectsProfile>(); });
        }
    }
}
