/*
 * Registers a new user by copying the UserInfo fields into a RegistrationDto, serializing it to
 * JSON, encoding it with ToBase64 and posting it to the mobile-registration endpoint as a path
 * segment. Success is judged from the Description text of the response.
 */
using System;
using System.Threading.Tasks;
using BriviTec.Mobile.Extensions;
using BriviTec.Mobile.Models;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Services.Interfaces;
using Newtonsoft.Json;

namespace BriviTec.Mobile.Services 
{
    public class RegistrationService : IRegistrationService
    {
        private readonly IWebApiService _webApiService;
        public RegistrationService(IWebApiService webApiService)
        {
            _webApiService = webApiService;
        }

        public async Task RegisterNewUser(UserInfo user)
        {
            var encodedString = JsonConvert.SerializeObject(new RegistrationDto
            {
                Data = new RegistrationData()
                {
                    Username = user.UserName,
                    Password = user.Password,
                    Email = user.Email,
                    FirstName = user.FirstName,
                    MiddleName = user.MiddleName,
                    LastName = user.LastName,
                    Gender = user.Gender,
                    Group = user.Group,
                    Occupation = user.SpecifyOccupation
                }
            }).ToBase64();

            // The encoded payload follows a slash in the path argument; the first argument is
            // null.
            var result = await _webApiService.PostWebDataAsync<BaseResponse>(null, "mobile-registration", $"/{encodedString}");

            var description = result.Description ?? string.Empty;
            // Case-insensitive check: any Description containing "successfully" counts as success.
            // Anything else throws with that text as the message, which is empty when Description
            // was missing.
            if (!description.ToLower().Contains("successfully"))
            {
                throw new Exception( description);
            }

        }

    }
}
