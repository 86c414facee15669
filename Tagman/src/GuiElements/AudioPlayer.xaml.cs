/*
 * Code-behind for an audio player control that forwards user actions to the audio player view
 * model, reached by casting the DataContext to ViewModel.MainModel. Pressing the progress slider
 * sets Changing to true. Releasing it rounds the slider position to an int, writes it to Value,
 * and clears Changing.
 */
using System;
using System.Windows.Input;

namespace Tagman.GuiElements
{
    public partial class AudioPlayer
    {
        public AudioPlayer()
        {
            InitializeComponent();
        }

        private void buttonStop_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = (ViewModel.MainModel)DataContext;
            viewModel.AudioPlayerViewModel.StopCommand.Execute(null);
        }
        private void sliderProgress_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            // Convert.ToInt32 rounds to the nearest integer, with ties going to the even one, so a
            // slider value of 12.5 becomes 12 and 13.5 becomes 14.
            int newValue = Convert.ToInt32(sliderProgress.Value);
            var viewModel = (ViewModel.MainModel)DataContext;
            viewModel.AudioPlayerViewModel.Value = newValue;
            viewModel.AudioPlayerViewModel.Changing = false;
        }

        private void SliderProgress_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var viewModel = (ViewModel.MainModel)DataContext;
            viewModel.AudioPlayerViewModel.Changing = true;
        }

        private void SliderProgress_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            int newValue = Convert.ToInt32(sliderProgress.Value);
            var viewModel = (ViewModel.MainModel)DataContext;
            viewModel.AudioPlayerViewModel.Value = newValue;
            viewModel.AudioPlayerViewModel.Changing = false;
        }
    }
}
