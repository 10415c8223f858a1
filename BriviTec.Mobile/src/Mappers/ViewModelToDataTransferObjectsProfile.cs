/*
 * Defines AutoMapper conversions from view-model and model records into transfer objects. One map
 * turns the account-creation view model into UserInfo. The rest flatten category, medication,
 * medicine and restricted records into the single SearchData shape, so different kinds of record
 * can be handled alike. Building a mapper from this profile registers the maps, and each one runs
 * only when that source type is mapped. Destination members not named in a ForMember call are
 * filled by AutoMapper's default matching of same-named members.
 */
using AutoMapper;

using BriviTec.Mobile.Models;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.ViewModels;

namespace BriviTec.Mobile.Mappers
{
    public class ViewModelToDataTransferObjectsProfile : Profile
    {
        public ViewModelToDataTransferObjectsProfile()
        {
            // Group is filled from Occupation because the names differ. The other UserInfo members
            // rely on same-name matching.
            CreateMap<CreateAccountPageViewModel, UserInfo>()
                .ForMember(x => x.Group, map =>
                {
                    map.MapFrom(x => x.Occupation);
                });

            // For level 1 both Id and FieldId receive the record's Id. The category label becomes
            // Title, and Description is left to same-name matching.
            CreateMap<Level1Category, SearchData>()
                .ForMember(x => x.Id, map =>
                {
                    map.MapFrom(x => x.Id);
                })
                .ForMember(x => x.FieldId, map =>
                {
                    map.MapFrom(x => x.Id);
                })
                .ForMember(x => x.Title, map =>
                {
                    map.MapFrom(x => x.Category);
                });
            CreateMap<Level2Category, SearchData>()
                .ForMember(x => x.Id, map =>
                {
                    map.MapFrom(x => x.Id);
                })
                .ForMember(x => x.FieldId, map =>
                {
                    // Unlike level 1, FieldId here comes from IllnessCategoryId rather than from
                    // the record's own Id, so Id and FieldId can differ.
                    map.MapFrom(x => x.IllnessCategoryId);
                })
                .ForMember(x => x.MedicineGenerated, map =>
                {
                    map.MapFrom(x => x.MedicineGenerated);
                })
                .ForMember(x => x.Title, map =>
                 {
                     map.MapFrom(x => x.Name);
                 })
                .ForMember(x => x.Description, map =>
                {
                    // At this level the category label is moved into Description, while Name
                    // becomes Title.
                    map.MapFrom(x => x.Category);
                });
            CreateMap<Level3Category, SearchData>()
                .ForMember(x => x.Id, map =>
                {
                    map.MapFrom(x => x.Id);
                })
                .ForMember(x => x.FieldId, map =>
                {
                    // Level 3 takes FieldId from MedicineId and its Description from
                    // UpperCategoryName, so each level fills the same SearchData members from
                    // different sources.
                    map.MapFrom(x => x.MedicineId);
                })
                .ForMember(x => x.MedicineGenerated, map =>
                {
                    map.MapFrom(x => x.MedicineGenerated);
                })
                .ForMember(x => x.Title, map =>
                {
                    map.MapFrom(x => x.Name);
                })
               .ForMember(x => x.Description, map =>
                {
                    map.MapFrom(x => x.UpperCategoryName);
                });
            CreateMap<Level4Category, SearchData>()
            .ForMember(x => x.Id, map =>
            {
                // Both Id and FieldId are taken from MedicineId, so a mapped level 4 record
                // carries the same value in both.
                map.MapFrom(x => x.MedicineId);
            })
            .ForMember(x => x.FieldId, map =>
            {
                map.MapFrom(x => x.MedicineId);
            })
            .ForMember(x => x.MedicineGenerated, map =>
            {
                map.MapFrom(x => x.MedicineGenerated);
            })
            .ForMember(x => x.Title, map =>
            {
                map.MapFrom(x => x.Name);
            })
           .ForMember(x => x.Description, map =>
            {
                map.MapFrom(x => x.CategoryName);
            });
            // Configured exactly like the level 4 map: Id and FieldId both come from MedicineId,
            // and Description comes from CategoryName.
            CreateMap<Level5Category, SearchData>()
            .ForMember(x => x.Id, map =>
            {
                map.MapFrom(x => x.MedicineId);
            })
            .ForMember(x => x.FieldId, map =>
            {
                map.MapFrom(x => x.MedicineId);
            })
            .ForMember(x => x.MedicineGenerated, map =>
            {
                map.MapFrom(x => x.MedicineGenerated);
            })
            .ForMember(x => x.Title, map =>
            {
                map.MapFrom(x => x.Name);
            })
           .ForMember(x => x.Description, map =>
            {
                map.MapFrom(x => x.CategoryName);
            });
            // The medication maps set no Id or FieldId, so those members are filled only if the
            // source has same-named members. Levels 2 to 5 configure the same three members,
            // differing only in their order.
            CreateMap<Level2Medication, SearchData>()
            .ForMember(x => x.MedicineGenerated, map =>
            {
                map.MapFrom(x => x.MedicineGenerated);
            })
            .ForMember(x => x.Title, map =>
            {
                map.MapFrom(x => x.Name);
            })
            .ForMember(x => x.Description, map =>
            {
                map.MapFrom(x => x.Description);
            });
            CreateMap<Level3Medication, SearchData>()
            .ForMember(x => x.MedicineGenerated, map =>
            {
                map.MapFrom(x => x.MedicineGenerated);
            })
            .ForMember(x => x.Description, map =>
            {
                map.MapFrom(x => x.Description);
            })
            .ForMember(x => x.Title, map =>
            {
                map.MapFrom(x => x.Name);
            });
            CreateMap<Level4Medication, SearchData>()
                .ForMember(x => x.MedicineGenerated, map =>
                {
                    map.MapFrom(x => x.MedicineGenerated);
                })
                .ForMember(x => x.Description, map =>
                {
                    map.MapFrom(x => x.Description);
                })
                .ForMember(x => x.Title, map =>
                {
                    map.MapFrom(x => x.Name);
                });
            CreateMap<Level5Medication, SearchData>()
                .ForMember(x => x.MedicineGenerated, map =>
                {
                    map.MapFrom(x => x.MedicineGenerated);
                })
                .ForMember(x => x.Description, map =>
                {
                    map.MapFrom(x => x.Description);
                })
                .ForMember(x => x.Title, map =>
                {
                    map.MapFrom(x => x.Name);
                });

            // Medicine takes Id from its own Id and FieldId from MedicineId. This differs from the
            // level 4 and 5 categories, where both come from MedicineId.
            CreateMap<Medicine, SearchData>()
                .ForMember(x => x.Id, map =>
                {
                    map.MapFrom(x => x.Id);
                })
                .ForMember(x => x.FieldId, map =>
                {
                    map.MapFrom(x => x.MedicineId);
                })
                .ForMember(x => x.Description, map =>
                {
                    map.MapFrom(x => x.CategoryName);
                })
                .ForMember(x => x.MedicineGenerated, map =>
                {
                    map.MapFrom(x => x.MedicineGenerated);
                })
                .ForMember(x => x.Title, map =>
                {
                    // A null Name becomes an empty Title, so a SearchData mapped from Medicine
                    // never gets a null Title.
                    map.MapFrom(x => x.Name ?? string.Empty);
                });

            // The MedicineGenerated value comes from a member named GeneratedId, since the source
            // uses a different name.
            CreateMap<RestrictedData, SearchData>()
                .ForMember(x => x.MedicineGenerated, map =>
                {
                    map.MapFrom(x => x.GeneratedId);
                })
                .ForMember(x => x.Title, map =>
                {
                    map.MapFrom(x => x.Name);
                });
            CreateMap<RestrictedMedicationData, SearchData>()
                .ForMember(x => x.MedicineGenerated, map =>
                {
                    map.MapFrom(x => x.MedicineGenerated);
                })
                .ForMember(x => x.Title, map =>
                {
                    map.MapFrom(x => x.Name);
                })
                .ForMember(x => x.Title2, map =>
                {
                    map.MapFrom(x => x.CategoryName);
                })
                .ForMember(x => x.Description, map =>
                {
                    map.MapFrom(x => x.Description);
                });

        }
    }
}
